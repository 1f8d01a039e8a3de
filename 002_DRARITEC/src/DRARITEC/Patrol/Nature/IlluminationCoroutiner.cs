/*
 * Hosts illumination coroutines and stops them when its object is destroyed.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Nature
{
    public class IlluminationCoroutiner : MonoBehaviour
    {
        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
