/*
 * Drives a low-charges indicator. ShowHide only sets the sprite alpha to 1 or 0 and leaves the
 * object active. The label shows the count, and Shake briefly tweens the transform's scale.
 */
using DG.Tweening;
using UnityEngine;

namespace DRARITEC.Patrol.UI {
    public class HUDLowChargesView : MonoBehaviour {

        [SerializeField]
        private UISprite _sprite;

        [SerializeField]
        private UILabel _chargesLeftLabel;

        public void ShowHide(bool toShow) {
            var color = _sprite.color;
            color.a = toShow ? 1.0f : 0.0f;
            _sprite.color = color;
        }

        public void SetChargesLeft(int chargesLeft) {
            _chargesLeftLabel.text = chargesLeft.ToString();
        }

        public void Shake() {
            this.transform.DOShakeScale(0.25f, new Vector3(0.25f, 0.25f, 0.25f), 100, 90.0f);
        }
    }
}
