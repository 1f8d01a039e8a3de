/*
 * Simulates a users.get call for VKSdkEditor.SendRequest. After a one-second wait it finishes with
 * a fixed JSON string shaped like a users.get reply, so callers can exercise their own parsing.
 */
using UnityEngine;
using System.Collections;

namespace DRARITEC.VK.EditorStub
{
	internal class GetPlayerInfoRequest : RequestImpl<string>
	{
		public GetPlayerInfoRequest() : base()
		{
			VKSdkEditor.CoroutineExecutor.StartCoroutine(Coroutine());
		}

		private IEnumerator Coroutine()
		{
			yield return new WaitForSeconds(1f);
			// The values are returned as raw text; nothing here parses or validates them.
			const string response = "{\"response\":[{\"id\":210700288,\"first_name\":\"Иван\",\"last_name\":\"Иванов\",\"sex\":2,\"bdate\":\"28.2.1991\",\"photo_50\":\"https://avatars.example/player.jpg\",\"relation\":4,\"relation_partner\":{\"id\":210700287,\"first_name\":\"Ольга\",\"last_name\":\"Смирнова\"},\"occupation\": {\"type\": \"work\",\"id\": 31105721,\"name\": \"&#8744; Эта страница официально подтверждена &#8744;\"},\"personal\":{\"political\":8,\"religion\":\"атеист\"},\"interests\":\"мультфильмы, anime, психи, книги, фильмы, лепка.\"}]}";
			Finish(response);
		}
	}
}
