/*
 * Account data: id, name, password, attic text and friend names.
 */
using System.Collections.Generic;

namespace DRARITEC.Patrol.Server
{
	public class Player
	{
		public Player()
		{	
		}
		
		public string Id { get; set; }
		public string PlayerName { get; set; }
		public string Password { get; set; }
		public string AtticData { get; set; }

		public List<string> Friends { get; set; }
	}
}
