namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Told whenever the SDK's access token changes; a null token means the session is gone.
    /// </summary>
    internal interface ITokenChangedListener
    {
        void AccessTokenChanged(VKAccessToken token);
    }
}
