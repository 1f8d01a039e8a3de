using System;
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
    /// Shows one spell's effect and cooldown progress and offers paid skipping of the cooldown; it
    /// only tracks the aggregator whose spell type matches SpellType.
    /// </summary>
    public class MagicTimer : SceneObject, IInitializable
    {
        [SerializeField] private MagicMainView _magicMainView;
        [SerializeField] private UIButton _spellButton;
        [SerializeField] private UISprite _spellActiveTimer;
        [SerializeField] private GameObject _spellActiveTimerGo;
        [SerializeField] private GameObject _inactiveGo;
        [SerializeField] private UISprite _buttonInactiveTimer;
        [SerializeField] private UILabel _timeLable;
        [SerializeField] private UILabel _skipCooldownButtonLabel;
        [SerializeField] private GameObject _skipCoolDawnButton;
        public SpellType SpellType;
        private SpellAgregator _spellAgregator;
        /// <summary>
        /// True while the spell is active or cooling down; it blocks a second activation until
        /// Update clears it.
        /// </summary>
        private bool _buttonClick = false;
        private double _spellStartDiff;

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
        public Data.Models.CurrencyModel CurrencyModel
        {
            get;
            set;
        }

        [Dependency]
        public AllertHelper AllertHelper
        {
            get;
            set;
        }

        [Dependency]
        public Data.Definition.ProjectSettingsDB ProjectSettingsDB
        {
            get;
            set;
        }

        [Dependency]
        public GuiControlsManager GuiControlsManager
        {
            get; set;
        }

        public void Initialize()
        {
            _timeLable.gameObject.SetActive(false);
            _buttonClick = false;
            _spellButton.onClick.Add(new EventDelegate(() => {
                AcivateSpell(SpellType);
            }));

            ActiveSpellManager.UpdateView += InitUpdateView;

            GuiControlsManager.StateUpdated += GuiStateChanged;

            // Applies the current control states once, since StateUpdated only reports later
            // changes.
            GuiStateChanged(GuiControlID.MagicControl, GuiControlsManager.GetGuiControlState(GuiControlID.MagicControl));
            GuiStateChanged(GuiControlID.BlueMagicButtonInMagicPanel, GuiControlsManager.GetGuiControlState(GuiControlID.BlueMagicButtonInMagicPanel));
            GuiStateChanged(GuiControlID.RedMagicButtonInMagicPanel, GuiControlsManager.GetGuiControlState(GuiControlID.RedMagicButtonInMagicPanel));
        }

        public void InitUpdateAfterSleep(SpellAgregator spellAgregator)
        {
            // The button is locked before the view is restored so a click cannot start the spell
            // again before Update runs.
            _buttonClick = true;
            InitUpdateView(spellAgregator);
        }

        public void GuiStateChanged(GuiControlID id, bool enable)
        {
            if (id == GuiControlID.RedMagicButtonInMagicPanel)
            {
                if (SpellType == SpellType.TimeChange)
                {
                    gameObject.SetActive(enable);
                }
            }
            else if (id == GuiControlID.BlueMagicButtonInMagicPanel && SpellType == SpellType.NatureChange)
            {
                gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// The manager broadcasts to every timer, so each one keeps only the aggregator for its own
        /// spell type.
        /// </summary>
        public void InitUpdateView(SpellAgregator spellAgregator)
        {
            if (spellAgregator.SpellState.SpellType == SpellType)
            {
                _spellAgregator = spellAgregator;
            }
        }

        /// <summary>
        /// The cooldown ends at SpellStart + MagicEffectValue + CoolDownValue; with a start at
        /// 10:00:00, 60 s effect and 300 s cooldown, a skip at 10:02:00 prices 240 s.
        /// </summary>
        public void SkipColldown()
        {
           DateTime nowTime= CurrentTimeProvider.CurrentTimeUtc; 
           TimeSpan spell = _spellAgregator.SpellState.SpellStart.AddSeconds(_spellAgregator.MagicEffectValue).AddSeconds(_spellAgregator.CoolDownValue) - nowTime;
            if (CurrencyModel.GetCurrentCurrency(CurrencyType.Hard) >= ProjectSettingsDB.GetHardCountBySeconds((int)spell.TotalSeconds))
            {
                AllertHelper.ShowSpendAllert(() => {
                    // The price is recomputed when confirmed, because time passes while the alert
                    // is open and the remaining cooldown shrinks.
                    nowTime = CurrentTimeProvider.CurrentTimeUtc;
                    if (_spellAgregator == null)
                    {
                        return;
                    }
                    spell = _spellAgregator.SpellState.SpellStart.AddSeconds(_spellAgregator.MagicEffectValue).AddSeconds(_spellAgregator.CoolDownValue) - nowTime;
                    if (spell.TotalSeconds <= 0)
                    {
                        return;
                    }

                    CurrencyModel.SpendCurrency(ProjectSettingsDB.GetHardCountBySeconds((int)spell.TotalSeconds), CurrencyType.Hard);
                    // Setting the start to the minimum date puts both phases in the past, so the
                    // next Update resets the timer as finished.
                    _spellAgregator.SpellState.SpellStart = DateTime.MinValue;
                });
            }
            else
            {
                AllertHelper.ShowAllertToBank(CurrencyType.Hard);
            }
        }

        /// <summary>
        /// Three phases by elapsed time: effect running, cooldown running, then finished, which
        /// drops the aggregator until a new one arrives.
        /// </summary>
        private void Update()
        {
            if (_spellAgregator == null)
            {
                return;
            }
            DateTime nowTime = CurrentTimeProvider.CurrentTimeUtc;
            TimeSpan spellActiveTimerSpan = nowTime - _spellAgregator.SpellState.SpellStart;

            if (spellActiveTimerSpan.TotalSeconds <= _spellAgregator.MagicEffectValue)
            {
                _buttonClick = true;
                _spellActiveTimerGo.SetActive(true);
                MagicEffectFilling(nowTime);
                _timeLable.gameObject.SetActive(false);
                _skipCoolDawnButton.SetActive(false);
            }
            else if ((nowTime - _spellAgregator.SpellState.SpellStart.AddSeconds(_spellAgregator.MagicEffectValue)).TotalSeconds <= _spellAgregator.CoolDownValue)
            {
                _buttonClick = true;
                _spellActiveTimerGo.SetActive(true);
                CoolDownFilling(nowTime);
                _timeLable.gameObject.SetActive(true);
                var spell = _spellAgregator.SpellState.SpellStart.AddSeconds(_spellAgregator.MagicEffectValue).AddSeconds(_spellAgregator.CoolDownValue) - nowTime;
                // Only hours and minutes are shown, so the last seconds of a cooldown read as
                // 00:00.
                _timeLable.text = String.Format("{0:00}:{1:00}", spell.Hours, spell.Minutes);
                _skipCooldownButtonLabel.text = ProjectSettingsDB.GetHardCountBySeconds((int)spell.TotalSeconds).ToString();
                _skipCoolDawnButton.SetActive(true);
            }
            else
            {
                _spellActiveTimer.fillAmount = 0;
                _buttonInactiveTimer.fillAmount = 0;
                _inactiveGo.SetActive(false);
                _buttonClick = false;
                _spellAgregator = null;
                _timeLable.gameObject.SetActive(false);
                _skipCoolDawnButton.SetActive(false);
            }
        }

        private void CoolDownFilling(DateTime nowTime)
        {
            _inactiveGo.SetActive(true);
            _magicMainView.ChangeCollapseTime();
            int coolDown = _spellAgregator.CoolDownValue;
            _buttonInactiveTimer.fillAmount = 1;
        }

        private void MagicEffectFilling(DateTime nowTime)
        {
            _magicMainView.ChangeCollapseTime();
            int magicEffect = _spellAgregator.MagicEffectValue;
            // Fill is elapsed over effect length, for example 15 s of a 60 s spell gives 0.25.
            float value = (float)((nowTime - _spellAgregator.SpellState.SpellStart).TotalSeconds / magicEffect);
            _spellActiveTimer.fillAmount = value;
        }

        /// <summary>
        /// Ignored while the timer is busy, so repeated clicks cannot start the spell twice.
        /// </summary>
        private void AcivateSpell(SpellType spellType)
        {
            if (SpellType == spellType && !_buttonClick)
            {
                _spellStartDiff = 0;
                _buttonClick = true;
                _magicMainView.ChangeCollapseTime();
                ActiveSpellManager.ActivateMagic(spellType);
                // Closes the panel right after casting.
                _magicMainView.CollapsSpellClick();
            }
        }
    }
}
