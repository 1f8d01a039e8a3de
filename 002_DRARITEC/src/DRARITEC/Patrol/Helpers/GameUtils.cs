/*
 * Extension that removes every child of a transform, one first child at a time.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Helpers
{
    public static class GameUtils
    {
        public static void DeleteChildrenSoftly(this Transform trans)
        {
            while (trans.childCount > 0)
            {
                GameObject go = trans.GetChild(0).gameObject;
                go.SetActive(false);
                // Destroy only takes effect at the end of the frame, so detaching here is what
                // lowers childCount and lets the loop finish.
                go.transform.parent = null;
                Object.Destroy(go);
            }
        }
    }
}
