namespace UnityUtils
{
    /// <summary>
    /// Log shortcuts over UnityEngine.Debug.
    /// </summary>
    public static class Debug
    {
        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }
}
