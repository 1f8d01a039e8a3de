namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Receives the outcome of a login started through the Java SDK.
    /// </summary>
    internal interface ILoginListener
    {
        void LoginSucceeded(VKAccessToken token);

        void LoginFailed(VKError error);
    }
}
