using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    /// <summary>
    /// Holds the collectable entries that make up one grade.
    /// </summary>
    public class GradeUnlockObject : MonoBehaviour
    {
        public CollectableUnlockObject[] _grades;
    }
}
