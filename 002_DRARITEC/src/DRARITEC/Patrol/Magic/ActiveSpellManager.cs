/*
 * Runs a spell cast from request to expiry. A first-time spell shows its dialogue and waits for
 * the continue button; otherwise, or after that, the spell's video plays. When the video ends, the
 * spell starts in the magic model, an aggregate goes to view listeners and the effect is applied:
 * rain, a familiar event or a shifted light cycle. A runtime timer later reverses the effect. The
 * shared _currentSpellType field selects which effect each step touches. On injection, stored
 * spells are re-applied if their action plus recharge window has not passed.
 */
using DRARITEC.Patrol.Data.Definition.Magic;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Video;
using System;
using System.Collections.Generic;
using UnityDI;

namespace DRARITEC.Patrol.Magic
{
    public class ActiveSpellManager : IDependent
    {
        public SpellAgregator CoolDownAgregator;
        private SpellActive _spellState;
        private SpellType _currentSpellType;
        private List<SpellActive> _spelsList;

        /// <summary>
        /// The events start with empty handlers, so Invoke needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action<bool> OnFamiliarMagicEffect = x => { };
        public event Action<SpellAgregator> UpdateView = x => { };

        public bool IsActiveFamiliarEffect
        {
            get;
            private set;
        }

        public bool IsActiveTimeChangeEffect
        {
            get;
            private set;
        }

        public bool IsActiveRainEffect
        {
            get;
            private set;
        }

        [Dependency]
        public NatureController NatureController
        {
            private get;
            set;
        }

        [Dependency]
        public VideoCamera VideoCamera
        {
            get;
            set;
        }

        [Dependency]
        public DialogueMediator DialogMediator
        {
            get;
            set;
        }

        [Dependency]
        public MagicModel MagicModel
        {
            get;
            set;
        }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider
        {
            get;
            set;
        }

        [Dependency]
        public IRuntimeTimer RuntimeTimer
        {
            private get;
            set;
        }

        public void ActivateMagic(SpellType spellType)
        {
            // Every later step reads this field, so a second cast before the first finishes
            // redirects the pending video callback to the new spell.
            _currentSpellType = spellType;
            // The first cast of a type goes through ActivateDialog and waits for the continue
            // button; later casts go straight to the video.
            if (MagicModel.IsFirstTimeMagic(spellType))
            {
                ActivateDialog();
            }
            else
            {
                PlaySpellEffect();
            }
        }

        /// <summary>
        /// Builds a fresh aggregate from the model's saved state and the definition's times,
        /// without starting or changing anything.
        /// </summary>
        public SpellAgregator GetSpellAgregatorByType(SpellType spellType)
        {
            MagicDef mDef = MagicModel.GetMagicDbParams(spellType);
            return new SpellAgregator
            {
                SpellState = MagicModel.GetSpellState(spellType),
                MagicEffectValue = mDef.TimeActions,
                CoolDownValue = mDef.TimeRechage
            };
        }

        private void ActivateMagicEffect()
        {
            // Unsubscribes first so one video end applies the effect once; PlaySpellEffect
            // keeps at most one subscription.
            VideoCamera.VideoFinished -= ActivateMagicEffect;
            // The returned state is kept because StartDeactivatingTimer picks the undo timer by
            // its SpellType.
            _spellState = MagicModel.StartTimeMagic(_currentSpellType);
            MagicDef mDef = MagicModel.GetMagicDbParams(_currentSpellType);
            var converter = new SpellAgregator
            {
                SpellState = _spellState,
                MagicEffectValue = mDef.TimeActions,
                CoolDownValue = mDef.TimeRechage
            };
            // The aggregate goes to view listeners before the effect starts, carrying the action
            // time and recharge time from the definition.
            UpdateView.Invoke(converter);
            TryStartMagicAction(mDef.TimeActions);
        }

        private void TryActivateRain(bool state)
        {
            // Each Try method acts only when the current spell matches its type.
            // TryStartMagicAction calls all three, so only the matching effect changes.
            if (_currentSpellType == SpellType.NatureChange)
            {
                IsActiveRainEffect = state;
                if (state)
                {
                    // The overload that takes a weather value also cancels the pending random
                    // weather roll and schedules a new one, so random weather resumes after a
                    // fresh interval.
                    NatureController.SwitchWeather(Weather.Rain);
                    return;
                }
                NatureController.SwitchWeather(Weather.Clear);
            }
        }

        private void TryActivatelFamiliarMagicEffect(bool state)
        {
            if (_currentSpellType == SpellType.FamiliarShow)
            {
                IsActiveFamiliarEffect = state;
                OnFamiliarMagicEffect.Invoke(state);
            }
        }

        private void TryTimeChange(bool state)
        {
            if (_currentSpellType == SpellType.TimeChange)
            {
                IsActiveTimeChangeEffect = state;
                // Morning and Afternoon shift the flag two bits left; any other cycle shifts it
                // two bits right. On undo the same test runs on the shifted cycle, so it shifts
                // back only when that cycle is neither Morning nor Afternoon.
                if (NatureController.LightCycle == LightCycle.Morning ||
                    NatureController.LightCycle == LightCycle.Afternoon)
                {
                    NatureController.SetLichtCycle((LightCycle)((int)NatureController.LightCycle << 2));
                    return;
                }
                NatureController.SetLichtCycle((LightCycle)((int)NatureController.LightCycle >> 2));
            }
        }

        private void PlaySpellEffect()
        {
            // Removing before adding keeps exactly one subscription, even when a spell is cast
            // again before its video ends.
            VideoCamera.VideoFinished -= ActivateMagicEffect;
            VideoCamera.VideoFinished += ActivateMagicEffect;
            VideoCamera.PlayVideoByName(MagicModel.GetMagicVideo(_currentSpellType), false);
        }

        private void StartDeactivatingTimer(float magicEffectValue)
        {
            // A non-positive delay becomes one second. A restored spell whose action time has
            // already run out still has its effect undone almost at once.
            if (magicEffectValue <= 0f)
            {
                magicEffectValue = 1f;
            }
            // The timer is chosen by the stored spell state, not by _currentSpellType. Any type
            // other than NatureChange or FamiliarShow gets the time-change undo.
            if (_spellState.SpellType == SpellType.NatureChange)
            {
                RuntimeTimer.Invoke(DeactivateRainEffect, magicEffectValue);
                return;
            }
            if (_spellState.SpellType == SpellType.FamiliarShow)
            {
                RuntimeTimer.Invoke(DeactivateFamilarEffect, magicEffectValue);
                return;
            }
            RuntimeTimer.Invoke(DeactivateTimeChangeEffect, magicEffectValue);
        }

        /// <summary>
        /// All three effect checks run, but only the one matching _currentSpellType reacts. The
        /// undo timer then starts with the given delay in seconds.
        /// </summary>
        private void TryStartMagicAction(double delay)
        {
            TryActivateRain(true);
            TryActivatelFamiliarMagicEffect(true);
            TryTimeChange(true);
            StartDeactivatingTimer((float)delay);
        }

        private void DeactivateRainEffect()
        {
            // The current type is swapped in briefly so the guard in TryActivateRain passes, then
            // restored. An undo that fires while another spell is current leaves that spell
            // selected.
            SpellType current = _currentSpellType;
            _currentSpellType = SpellType.NatureChange;
            TryActivateRain(false);
            _currentSpellType = current;
        }

        private void DeactivateFamilarEffect()
        {
            SpellType current = _currentSpellType;
            _currentSpellType = SpellType.FamiliarShow;
            TryActivatelFamiliarMagicEffect(false);
            _currentSpellType = current;
        }

        private void DeactivateTimeChangeEffect()
        {
            SpellType current = _currentSpellType;
            _currentSpellType = SpellType.TimeChange;
            TryTimeChange(false);
            _currentSpellType = current;
        }

        private void ActivateDialog()
        {
            MagicDef mDef = MagicModel.GetMagicDbParams(_currentSpellType);
            // The handler removes itself on the first continue click, so one dialogue leads to
            // exactly one video.
            DialogMediator.ContinueButtonClicked += CompleteButtonClicked;
            DialogMediator.ShowMessage(mDef.NativePlayer, mDef.Conversation, false, true);
        }

        private void CompleteButtonClicked()
        {
            DialogMediator.ContinueButtonClicked -= CompleteButtonClicked;
            PlaySpellEffect();
        }

        private void CheckActiveSpells()
        {
            // Each saved spell is checked against the current time, so effects that were running
            // before a restart resume.
            _spelsList = MagicModel.GetSpellList();
            if (_spelsList != null)
            {
                foreach (SpellActive item in _spelsList)
                {
                    TryActivateMagicAfterSleep(item);
                }
            }
        }

        private void TryActivateMagicAfterSleep(SpellActive spell)
        {
            DateTime currentTime = CurrentTimeProvider.CurrentTimeUtc;
            MagicDef mDef = MagicModel.GetMagicDbParams(spell.SpellType);
            // Example: with TimeActions 60, TimeRechage 120 and 90 s elapsed, the finish delay is
            // -30 and the remaining time is 90. The effect is applied and undone after the
            // one-second minimum.
            double timeAfterActivation = (currentTime - spell.SpellStart).TotalSeconds;
            double magicFinishAfterActivation = mDef.TimeActions - timeAfterActivation;
            double timeRemain = mDef.TimeRechage + mDef.TimeActions - timeAfterActivation;
            // Spells past both their action and recharge windows are skipped and leave the current
            // selection untouched.
            if (timeRemain > 0.0)
            {
                _currentSpellType = spell.SpellType;
                _spellState = spell;
                TryStartMagicAction(magicFinishAfterActivation);
            }
        }

        /// <summary>
        /// Restoring stored spells here needs MagicModel, CurrentTimeProvider, NatureController and
        /// RuntimeTimer already injected.
        /// </summary>
        public void OnInjected()
        {
            CheckActiveSpells();
        }

        public void OnDispose()
        {
            // Drops a pending video subscription so a video that finishes later cannot start an
            // effect.
            VideoCamera.VideoFinished -= ActivateMagicEffect;
        }
    }
}
