/*
 * Simulates joining a group against the shared list in GroupsRequest, waiting one second before
 * checking membership.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DRARITEC.VK.EditorStub
{
    internal class JoinGroupRequest : RequestImpl<int>
    {
        private int _groupId;

        public JoinGroupRequest(int groupId)
        {
            _groupId = groupId;
            VKSdkEditor.CoroutineExecutor.StartCoroutine(JoinGroupCoroutine());
        }

        private IEnumerator JoinGroupCoroutine()
        {
            Debug.Log("[VK] Starting join request...");
            yield return new WaitForSeconds(1f);

            // A new id is added and returned, so later GroupsRequest results include it. For
            // example, 12345 is already in the starting list, so joining it fails with Already
            // joined.
            if (!GroupsRequest.Groups.Contains(_groupId))
            {
                Debug.Log("[VK] Join request finished");
                GroupsRequest.Groups.Add(_groupId);
                Finish(_groupId);
            }
            else
            {
                Finish(false, new VKError { Message = "Already joined" });
            }
        }
    }
}
