using DG.Tweening;
using DRARITEC.Audio;
using DRARITEC.Patrol.Magic;
using UnityEngine;
using UnityDI;
using DRARITEC.Patrol.Data.Models;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Slides the familiar and nature timers with DOTween when those spells start or stop; the
    /// flags keep each shift paired with its reverse.
    /// </summary>
    public class SpellAnimation : MonoBehaviour
    {
        [SerializeField]
        private MagicTimer magicTimerFamiliar;
        [SerializeField]
        private MagicTimer magicTimerNature;
        public float ShiftingValue;
        private bool _changeNatureActive;
        private bool _showFamiliarActive;

        private void Start()
        {
            _changeNatureActive = false;
            _showFamiliarActive = false;
        }

        private void TryShiftingDownNature(SpellType spellType)
        {
            if (spellType == SpellType.NatureChange && !_changeNatureActive)
            {
                _changeNatureActive = true;
                ShiftingDown(magicTimerNature.gameObject, 1);
            }
        }

        private void TryShiftingUpNature(SpellType spellType)
        {
            if (spellType == SpellType.NatureChange && _changeNatureActive)
            {
                _changeNatureActive = false;
                ShiftingUp(magicTimerNature.gameObject, 1);
            }
        }

        private void TryShiftingDownFamiliar(SpellType spellType)
        {
            if (spellType == SpellType.FamiliarShow && !_showFamiliarActive)
            {
                _showFamiliarActive = true;
                // The familiar timer moves ShiftingValue / 2 and the nature timer a full
                // ShiftingValue, for example 100 gives 50 and 100.
                ShiftingDown(magicTimerFamiliar.gameObject, 2);
                ShiftingDown(magicTimerNature.gameObject,1);
            }
        }

        private void TryShiftingUpFamiliar(SpellType spellType)
        {
            if (spellType == SpellType.FamiliarShow && _showFamiliarActive)
            {
                _showFamiliarActive = false;
                ShiftingUp(magicTimerFamiliar.gameObject, 2);
                ShiftingUp(magicTimerNature.gameObject, 1);
            }
        }

        private void ShiftingDown(GameObject go, int diff)
        {
            var startPos = go.transform.position;
            // The target is taken from the current position, so a shift started mid-tween adds to
            // wherever the object is at that moment.
            var nextPos = new Vector3(startPos.x, go.transform.position.y - ShiftingValue / diff, startPos.z);
            go.transform.DOMove(nextPos, 0.5f);
        }

        private void ShiftingUp(GameObject go, int diff)
        {
            var startPos = go.transform.position;
            var nextPos = new Vector3(startPos.x, go.transform.position.y + ShiftingValue / diff, startPos.z);
            go.transform.DOMove(nextPos, 0.5f);
        }
    }
}
