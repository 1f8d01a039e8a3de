/*
 * Simulates inviting a friend. After a one-second wait it either succeeds with the given user id
 * or fails with a test VKError, chosen at random.
 */
using UnityEngine;
using System.Collections;

namespace DRARITEC.VK.EditorStub
{
    internal class InviteRequest : RequestImpl<string>
    {
        private string _userId;

        public InviteRequest(string userid)
        {
            _userId = userid;
            VKSdkEditor.CoroutineExecutor.StartCoroutine(Coroutine());
        }

        private IEnumerator Coroutine()
        {
            Debug.Log("[VK] Starting invite request...");
            yield return new WaitForSeconds(1f);
            Debug.Log("[VK] Starting invite request finished");

            // Random.value lies in 0..1 and values above 0.5 succeed, so about half the calls
            // succeed; exactly 0.5 fails.
            if (Random.value > 0.5f)
            {
                Finish(_userId);
            }
            else
            {
                Finish(null, new VKError { Message = "This is a test" });
            }
        }
    }
}
