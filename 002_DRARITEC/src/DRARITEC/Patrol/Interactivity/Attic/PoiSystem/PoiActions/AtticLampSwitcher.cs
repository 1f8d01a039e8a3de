/*
 * Fades an attic lamp on or off each time a character enters the point of interest it sits on.
 * OnEnter only schedules Switch after _delay seconds. Switch tweens three materials over _duration
 * with DOTween, then flips _isSwitchedOn so the next entry reverses the fade.
 */
using DG.Tweening;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions
{
    public class AtticLampSwitcher : MonoBehaviour, IPoiAction
    {
        /// <summary>
        /// Starts true, so the first entry fades the lamp out.
        /// </summary>
        private bool _isSwitchedOn = true;

        [SerializeField] private MeshRenderer _plafon;
        [SerializeField] private MeshRenderer _lightShaft;
        [SerializeField] private MeshRenderer _plafonLight;

        [SerializeField] private float _delay;
        [SerializeField] private float _duration;

        public void OnEnter(CharacterAtticAgent character)
        {
            Invoke("Switch", _delay);
        }

        public void OnLeave(CharacterAtticAgent character)
        {
        }

        private void Switch()
        {
            // Keeps the current tint RGB so that only its alpha is tweened.
            var color = _lightShaft.material.GetColor("_TintColor");

            if (_isSwitchedOn) {
                _plafon.material.DOFloat(0f, "_colorPower", _duration);
                _lightShaft.material.DOColor(new Color(color.r, color.g, color.b, 0f), "_TintColor", _duration);
                _plafonLight.material.DOFloat(1f, "_Lightness", _duration);
            }
            else {
                _plafon.material.DOFloat(1.86f, "_colorPower", _duration);
                _lightShaft.material.DOColor(new Color(color.r, color.g, color.b, 0.31f), "_TintColor", _duration);
                _plafonLight.material.DOFloat(3.06f, "_Lightness", _duration);
            }

            _isSwitchedOn = !_isSwitchedOn;
        }
    }
}
