/*
 * Only stores an inspector-assigned GameObject reference and declares no methods.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Helpers
{
    public class ShowHideObjects : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objectToHide;
    }
}
