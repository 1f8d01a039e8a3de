/*
 * Simulates a friends-list call. A coroutine started from the constructor waits one second, then
 * finishes with an array of three fixed UserInfo entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.VK.EditorStub
{
	internal class FriendsRequest : RequestImpl<UserInfo[]>
	{
		public FriendsRequest() : base()
		{
			VKSdkEditor.CoroutineExecutor.StartCoroutine(GetFriendsCoroutine());
		}

		private IEnumerator GetFriendsCoroutine()
		{
			yield return new WaitForSeconds(1f);

			// The entries are built as a list and copied to an array by ToArray, so each request
			// returns its own new array.
			var friends = new List<UserInfo>();

            friends.Add(new UserInfo()
				{
					Id = "210700286",
					FirstName = "Jane",
					LastName = "Doe",
					AvatarUrl = "https://avatars.example/friend1.jpg"
				});

			friends.Add(new UserInfo()
				{
					Id = "210700287",
					FirstName = "Ольга",
					LastName = "Смирнова",
					AvatarUrl = "https://vk.com/images/camera_50.png"
				});

			friends.Add(new UserInfo()
				{
					Id = "210700288",
					FirstName = "Петя",
					LastName = "Сидоров",
					AvatarUrl = "https://avatars.example/friend3.jpg"
				});

			Finish(friends.ToArray());
		}
	}
}
