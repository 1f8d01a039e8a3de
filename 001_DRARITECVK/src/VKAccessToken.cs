/*
 * Holds an access token, user id and expiration; ToString shows only the id and expiration.
 */
namespace DRARITEC.VK
{
	//jsonified class with access token
	public class VKAccessToken
	{
		public string AccessToken { get; set; }

		public string UserId { get; set; }

		public int Expiration { get; set; }

		public override string ToString()
		{
			return "User Id: " + UserId + ". Token expiration: " + Expiration;
		}
	}
}
