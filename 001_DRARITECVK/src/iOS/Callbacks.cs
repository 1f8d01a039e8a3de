namespace DRARITEC.VK.iOS
{
    /// <summary>
    /// Callback shapes the native iOS SDK calls back through.
    /// </summary>
    public delegate void Callback();

    public delegate void StringCallback(string json);

    public delegate void RequestCallback(int requestId, string data);
}
