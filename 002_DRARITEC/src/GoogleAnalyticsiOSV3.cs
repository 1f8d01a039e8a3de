#if UNITY_EDITOR || UNITY_IOS
#endif

public class GoogleAnalyticsiOSV3 
{
	public GoogleAnalyticsiOSV3 ()
	{
	}
}
