namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Receives the outcome of one API request; methodName is the request name the SDK reports.
    /// </summary>
    internal interface IRequestListener
    {
        void RequestSucceeded(string methodName, string json);

        void RequestFailed(string methodName, VKError error);
    }
}
