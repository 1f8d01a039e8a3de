/*
 * Shows a quest cooldown as a progress bar, a remaining-time label and a hard-currency price for
 * skipping it. BuildCoolDown stores the start time, the target time and the quest. Update then
 * recomputes the display every frame until the target time passes. At that point _endProgress
 * latches, the bar fills and both labels are cleared. The skip button starts a check-then-confirm
 * path: SkipCoolDown checks that time remains and that funds are enough, and on confirmation the
 * alert calls SpendHard. SpendHard zeroes the quest's cooldown through the model and charges the
 * price.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.UI
{
    public class QuestCoolDownView : SceneObject
    {
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        [Dependency]
        public QuestsModel QuestsModel { get; private set; }

        [Dependency]
        public AllertHelper AllertHelper { get; private set; }

        [Dependency]
        public CurrencyModel CurrencyModel { get; private set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { get; private set; }

        [SerializeField]
        private UILabel _priceUnlock;

        [SerializeField]
        private UILabel _timeLeft;

        [SerializeField]
        private UIProgressBar _unlockProgress;

        [SerializeField]
        private QuestView _currentQuest;

        [SerializeField]
        private UIButton _skipCooldownButton;

        private DateTime _questStart;

        private DateTime _targetTime;

        /// <summary>
        /// Once set, Update does nothing further; nothing shown here sets it back to false.
        /// </summary>
        private bool _endProgress;

        private IQuest _quest;

        public void BuildCoolDown(IQuest quest)
        {
            _questStart = quest.CooldownParam.TimeQuestStart;
            _targetTime = _questStart.AddSeconds(quest.CooldownParam.SecondsToUnlock);
            _quest = quest;
            // The skip button shows only when the cooldown has a positive length; a zero-second
            // cooldown hides it.
            _skipCooldownButton.gameObject.SetActive(quest.CooldownParam.SecondsToUnlock > 0);
        }

        private void Update()
        {
            if (_endProgress)
            {
                return;
            }
            var curTime = CurrentTimeProvider.CurrentTimeUtc;

            if (_targetTime <= curTime)
            {
                _endProgress = true;
                _unlockProgress.value = 1f;
                _timeLeft.text = string.Empty;
                _priceUnlock.text = string.Empty;
            }
            else
            {
                // Example: a 60 s cooldown with 15 s elapsed gives a bar value of 15000/60000 =
                // 0.25. The time-left label then shows 45 s, and the price is
                // GetHardCountBySeconds(45).
                var timeLength = (_targetTime - _questStart).TotalMilliseconds;
                _unlockProgress.value = (float)((curTime - _questStart).TotalMilliseconds / timeLength);
                var timeLeft = _targetTime - curTime;
                _timeLeft.text = TimeToStringConverter.SecondsToString((int)timeLeft.TotalSeconds);
                _priceUnlock.text =
                    ProjectSettingsDB.GetHardCountBySeconds((int)(_targetTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds).ToString();
            }
        }

        private void SkipCoolDown()
        {
            // The price is taken from the remaining seconds at click time, so the amount checked
            // here can differ from the last label shown.
            if (_targetTime.CompareTo(CurrentTimeProvider.CurrentTimeUtc) > 0)
            {
                if (CurrencyModel.CheckIfHasEnoughCurrency(ProjectSettingsDB.GetHardCountBySeconds((int)(_targetTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds), CurrencyType.Hard))
                {
                    // SpendHard runs only if the player confirms the alert. Without enough
                    // currency, the player is sent to the bank alert instead.
                    AllertHelper.ShowSkipCoolDown(SpendHard);
                }
                else
                {
                    AllertHelper.ShowAllertToBank(CurrencyType.Hard);
                }
            }
        }

        private void SpendHard()
        {
            // Rechecked because the cooldown may have ended while the confirmation was open; in
            // that case nothing is changed or charged.
            if (_targetTime.CompareTo(CurrentTimeProvider.CurrentTimeUtc) > 0)
            {
                var changedCd = _quest.CooldownParam;
                changedCd.SecondsToUnlock = 0;
                QuestsModel.ChangeQuestCooldown(_quest.Id, changedCd);
                // The charge is computed again at confirm time from the seconds still remaining,
                // so it can be lower than the amount checked in SkipCoolDown.
                CurrencyModel.SpendCurrency(ProjectSettingsDB.GetHardCountBySeconds((int)(_targetTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds), CurrencyType.Hard);
            }
        }

        private void Start()
        {
            _skipCooldownButton.onClick.Add(new EventDelegate(SkipCoolDown));
        }

        private void OnDestroy()
        {
            _skipCooldownButton.onClick.Clear();
        }
    }
}
