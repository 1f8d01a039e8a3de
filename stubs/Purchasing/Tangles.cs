// Stand-in for the key holders Unity IAP generates into the game (GooglePlayTangle, AppleTangle): they hold no key.
namespace UnityEngine.Purchasing.Security
{
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
