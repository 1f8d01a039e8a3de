namespace DRARITEC.IAP
{
    /// <summary>
    /// Thrown if buying on android is initiated but google play is not logged in.
    /// </summary>
    public class NotLoggedInGooglePlay : IAPException
    {
        /// <summary>
        /// The message is only passed to the base exception; this type adds no fields of its own.
        /// </summary>
        public NotLoggedInGooglePlay(string message) : base(message)
        {
        }
    }
}
