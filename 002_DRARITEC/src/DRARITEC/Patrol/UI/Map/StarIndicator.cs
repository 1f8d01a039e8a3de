/*
 * Unity component that pairs an UnlockID with a label whose text SetView replaces.
 */
using DRARITEC.Patrol.Data.Definition;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    public class StarIndicator : MonoBehaviour 
    {
        public UnlockID UnlockId;

        [SerializeField] private UILabel _label;

        public void SetView(string text) 
        {
            _label.text = text;   
        }
    }
}
