/*
 * Simulates the current-user-info call in the editor. The constructor starts a coroutine on the
 * shared executor, which waits one second and then finishes with a fixed UserInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.VK.EditorStub
{
	internal class CurrentUserInfoRequest : RequestImpl<UserInfo>
	{
		public CurrentUserInfoRequest() : base()
		{
			VKSdkEditor.CoroutineExecutor.StartCoroutine(Coroutine());
		}

		private IEnumerator Coroutine()
		{
			Debug.Log("[VK] Getting current user info");
			yield return new WaitForSeconds(1f);
			Debug.Log("[VK] Current user info received");
			Finish(new UserInfo()
				{
					Id = "210700000",
					FirstName = "Вася",
					LastName = "Пупкин",
					AvatarUrl = "https://vk.com/images/camera_50.png"
				});
		}
	}
}
