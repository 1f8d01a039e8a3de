namespace DRARITEC.VK
{
    /// <summary>
    /// A request that is already finished and successful when created, for calls that complete
    /// synchronously.
    /// </summary>
    internal class AlwaysSuccessRequest : RequestImpl
    {
        public AlwaysSuccessRequest()
        {
            Finish(true);
        }
    }
}
