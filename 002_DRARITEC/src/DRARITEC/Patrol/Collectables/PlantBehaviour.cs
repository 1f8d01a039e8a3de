/*
 * Plant collectible whose icons can be hidden for good: after HideIcons, the base per-frame icon
 * update is skipped.
 */
using UnityEngine;
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI.SceneObjectBinding;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.Collectables
{
    public class PlantBehaviour : CollectibleBehaviour
    {
        public bool IsRare { get; set; }

        /// <summary>
        /// Set by HideIcons and never cleared in this class, so hidden icons stay hidden for the
        /// life of the object.
        /// </summary>
        bool _iconsAreDisabled;

        public override void HideIcons()
        {
            _collectIcon.gameObject.SetActive(false);
            _collectArrow.SetActive(false);

            _iconsAreDisabled = true;
        }

        protected override void UpdateIconsState(float sqrDistanceToCharacter)
        {
            if (_iconsAreDisabled)
                return;

            base.UpdateIconsState(sqrDistanceToCharacter);
        }
    }
}
