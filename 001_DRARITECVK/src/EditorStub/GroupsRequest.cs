/*
 * Simulates a group-list call, reporting the ids held in a static list that JoinGroupRequest also
 * adds to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DRARITEC.VK;

namespace DRARITEC.VK.EditorStub
{
	internal class GroupsRequest : RequestImpl<int[]>
	{
        /// <summary>
        /// The list is static, so joins persist across requests for the app domain's lifetime; it
        /// starts with three ids.
        /// </summary>
        private static List<int> _groups = new List<int> { 12345, 67890, 11111 };
        public static List<int> Groups { get { return _groups; } }

        public GroupsRequest() : base()
        {
            VKSdkEditor.CoroutineExecutor.StartCoroutine(Coroutine());
        }

        private IEnumerator Coroutine()
        {
            yield return new WaitForSeconds(1f);
            Finish(_groups.ToArray());
        }
	}
}
