using System;
using DG.Tweening;
using DRARITEC.Audio;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Toggles the spell panel open and closed and closes it on its own once SecToCollapseMagic
    /// seconds pass without the deadline being pushed back.
    /// </summary>
    public class MagicMainView : SceneObject
    {
        [SerializeField] private UIButton _collapsSpells;
        [SerializeField] private GameObject _spells;
        [SerializeField] private MagicTimer _natureSpells;
        [SerializeField] private MagicTimer _familiarSpells;
        [SerializeField] private MagicTimer _timeChangeSpells;//change time
        /// <summary>
        /// Seconds of idle time before the open panel closes itself, for example 10 gives a
        /// deadline ten seconds after the last call to ChangeCollapseTime.
        /// </summary>
        public int SecToCollapseMagic;
        private bool _showMagic = false;
        private DateTime _collapseMagicTime;

        [Dependency]
        public ActiveSpellManager ActiveSpellManager
        {
            private get;
            set;
        }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider
        {
            get;
            set;
        }

        [Dependency]
        public UnityEngine.Camera Camera
        {
            get;
            private set;
        }

        [Dependency]
        public GuiControlsManager GuiControlsManager
        {
            get; set;
        }

        [Dependency]
        public Assets.Scripts.UI.InputPanel.GameInputMediator GameInputMediator
        {
            get; set;
        }

        /// <summary>
        /// Pushes the auto-close deadline forward from the current UTC time; the timers call this
        /// every frame while a spell runs or cools down, so the panel stays open during those
        /// phases.
        /// </summary>
        public void ChangeCollapseTime()
        {
            _collapseMagicTime = CurrentTimeProvider.CurrentTimeUtc.AddSeconds(SecToCollapseMagic);
        }

        private void Start()
        {
            _showMagic = false;
            _collapsSpells.onClick.Add(new EventDelegate(CollapsSpellClick));
            SetMagicIconEnabled(GuiControlsManager.GetGuiControlState(GuiControlID.MagicControl));
            GuiControlsManager.StateUpdated += OnGuiModeChanged;
            // Restores running or cooling spells into their timers, because their state outlives
            // the scene while the timers start out empty.
            UpdateAfterSleep();
        }

        private void OnDestroy()
        {
            if (GuiControlsManager != null)
            {
                GuiControlsManager.StateUpdated -= OnGuiModeChanged;
            }
        }

        private void UpdateAfterSleep()
        {
            if (ActiveSpellManager.IsActiveRainEffect)
            {
                var spellAgregator = ActiveSpellManager.GetSpellAgregatorByType(SpellType.NatureChange);
                _natureSpells.InitUpdateAfterSleep(spellAgregator);
            }

            if (ActiveSpellManager.IsActiveFamiliarEffect)
            {
                var spellAgregator = ActiveSpellManager.GetSpellAgregatorByType(SpellType.FamiliarShow);
                _familiarSpells.InitUpdateAfterSleep(spellAgregator);
            }

            if (ActiveSpellManager.IsActiveTimeChangeEffect)
            {
                var spellAgregator = ActiveSpellManager.GetSpellAgregatorByType(SpellType.TimeChange);
                _timeChangeSpells.InitUpdateAfterSleep(spellAgregator);
            }
        }

        /// <summary>
        /// Every control change is broadcast here, so anything other than the magic control is
        /// ignored.
        /// </summary>
        private void OnGuiModeChanged(GuiControlID id, bool toTrue)
        {
            if (id != GuiControlID.MagicControl)
            {
                return;
            }

            var val = GuiControlsManager.GetGuiControlState(GuiControlID.MagicControl);
            SetMagicIconEnabled(val);
        }

        private void SetMagicIconEnabled(bool toTrue)
        {
            _collapsSpells.gameObject.SetActive(toTrue);
        }

        /// <summary>
        /// The deadline is checked only while the panel is shown, so a stale deadline cannot close
        /// a panel that is already closed.
        /// </summary>
        private void Update()
        {
            if (_showMagic)
            {
                DateTime nowTime = CurrentTimeProvider.CurrentTimeUtc;
                if (nowTime >= _collapseMagicTime)
                {
                    CollapsSpellClick();
                }
            }
        }

        /// <summary>
        /// The background handler must be subscribed exactly once while open and removed on close,
        /// so this decides from the state before the toggle.
        /// </summary>
        public void CollapsSpellClick()
        {
            if (!_spells.activeSelf)
            {
                GameInputMediator.OnPressDown += OnBackgroundClick;
            }
            else
            {
                GameInputMediator.OnPressDown -= OnBackgroundClick;
            }

            Sound.MagicCrystal.Play(Camera.transform);

            // The panel's active state is the single source of truth; _showMagic mirrors it after
            // the toggle.
            _spells.SetActive(!_spells.activeSelf);
            _showMagic = _spells.activeSelf;
            if (_showMagic)
            {
                ChangeCollapseTime();
            }
        }

        /// <summary>
        /// Any press on the game background closes the open panel through the same toggle.
        /// </summary>
        private void OnBackgroundClick(UnityEngine.Vector2 pos)
        {
            CollapsSpellClick();
        }
    }
}
