/*
 * Builds the daily quest panel: one list row per daily quest, the progress and state of a soft
 * chest and of a subscription-only hard chest, and a short calendar of recent completions.
 * Dependency injection calls OnInjected, which marks the view ready, subscribes SetData to quest,
 * inventory and attic changes, and does the first full build; OnDestroy removes those
 * subscriptions. OnEnable repositions the table and resets the scroll bar, and once injected it
 * also refreshes the calendar and clears the new-data flag. The two reward methods claim rewards
 * through the model or, without an active subscription, open the subscription purchase screen.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DateTime = System.DateTime;

namespace DRARITEC.Patrol.UI
{
    public class DailyQuestListView : SceneObject, IDependent
    {
        [Dependency] public ICurrentTimeProvider CurrentTimeProvider { private get; set; }
        [Dependency] public DailyQuestModel DailyQuestModel { private get; set; }
        [Dependency] public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency] public SubscriptionPurchaseMediator SubscriptionPurchase { private get; set; }
        [Dependency] public IInAppPurchases InAppPurchases { private get; set; }
        [Dependency] public DRARITEC.Patrol.Customization.IAtticMediator AtticMediator { get; set; }

        [SerializeField] private GameObject _prefabItem;
        [SerializeField] private UITable _table;
        [SerializeField] private UIScrollBar _scrollBar;
        [SerializeField] private UILabel _chestProgressLabel;
        [SerializeField] private UISprite _chestProgressSprite;
        [SerializeField] private UILabel _unlockButtonLabel;
        [SerializeField] private UILabel _unlockButtonTimerLabel;
        [SerializeField] private DailyQuestDateTimeItem[] _dailyQuestDateTimeItems;
        [SerializeField] private GameObject[] _softChests;
        [SerializeField] private GameObject[] _hardChests;
        [SerializeField] private GameObject[] _softButtons;
        [SerializeField] private GameObject[] _hardButtons;

        /// <summary>
        /// Rows created by SetData; all of them are destroyed and rebuilt on every call.
        /// </summary>
        private List<GameObject> Items = new List<GameObject>();
        /// <summary>
        /// Set in OnInjected so OnEnable touches the models only after they have been injected.
        /// </summary>
        private bool _initialized;

        public void GetChestReward()
        {
            DailyQuestModel.GetReward();
        }

        /// <summary>
        /// The hard reward is claimed only with an active subscription; otherwise the purchase
        /// screen opens instead.
        /// </summary>
        public void GetHardReward()
        {
            if(InAppPurchases.IsSubscriptionActive)
                DailyQuestModel.GetHardReward();
            else
                SubscriptionPurchase.Show();
        }

        public void OnEnable()
        {
            _table.Reposition();
            if (_initialized)
            {
                SetCalendar();
                DailyQuestModel.HasNewData = false;
            }

            _scrollBar.value = 0.0f;
        }

        public void OnDestroy()
        {
            DailyQuestModel.OnDataChange -= SetData;
            PlayerItemsModel.Inventory.OnCollectionChanged -= SetData;
            AtticMediator.OnAtticDataChanged -= SetData;
        }

        /// <summary>
        /// Rebuilds the whole panel on every change. The new-data flag is cleared only while the
        /// panel is visible, so a hidden panel leaves it as the model set it.
        /// </summary>
        private void SetData()
        {
            if (gameObject.activeInHierarchy)
                DailyQuestModel.HasNewData = false;
            foreach (var go in Items)
            {
                // DestroyImmediate removes the old rows at once rather than at the end of the
                // frame, so the table no longer holds them when it repositions below.
                DestroyImmediate(go);
            }

            Items.Clear();

            var dailyQuests = DailyQuestModel.GetDailyQuests();
            for (int i = 0; i < dailyQuests.Count; ++i)
            {
                GameObject go = NGUITools.AddChild(_table.gameObject, _prefabItem);
                Items.Add(go);
                var item = go.GetComponent<DailyQuestListViewItem>();
                item.SetData(dailyQuests[i]);
            }

            var rewardBoxData = DailyQuestModel.RewardBoxData;
            // A progress fraction is shown only while the soft box is in progress and its target
            // is nonzero, which also avoids dividing by zero. For example, 2 of 5 gives a fill of
            // 0.4 and the label "2/5". Otherwise the bar is emptied and a timer counts down to the
            // model's update time.
            if (rewardBoxData.SoftState == DailyQuestRewardSoftBoxState.InProgress &&
                rewardBoxData.NeedCompletedQuestsToOpen != 0)
            {
                _chestProgressSprite.fillAmount = (float)rewardBoxData.CompletedQuests / rewardBoxData.NeedCompletedQuestsToOpen;
            _chestProgressLabel.text = $"{rewardBoxData.CompletedQuests}/{rewardBoxData.NeedCompletedQuestsToOpen}";

                _unlockButtonLabel.gameObject.SetActive(true);
                _unlockButtonTimerLabel.gameObject.SetActive(false);
            }
            else
            {
                _chestProgressSprite.fillAmount = 0;
                _chestProgressLabel.text = string.Empty;
                _unlockButtonLabel.gameObject.SetActive(false);
                _unlockButtonTimerLabel.gameObject.SetActive(true);
                _unlockButtonTimerLabel.GetComponent<TimerOnLabel>().Time = DailyQuestModel.UpdateTime;
            }

            // In each chest and button pair, index 0 is the waiting state and index 1 the
            // claimable state, and exactly one of the two is active.
            _softChests[0].SetActive(!DailyQuestModel.CanGetReward);
            _softChests[1].SetActive(DailyQuestModel.CanGetReward);

            _softButtons[0].SetActive(!DailyQuestModel.CanGetReward);
            _softButtons[1].SetActive(DailyQuestModel.CanGetReward);

            _hardChests[0].SetActive(!DailyQuestModel.CanGetHardReward);
            _hardChests[1].SetActive(DailyQuestModel.CanGetHardReward);
            
            // Without a subscription the claimable-looking button stays on whatever the model
            // says, so a click reaches GetHardReward and opens the purchase screen.
            if (!InAppPurchases.IsSubscriptionActive)
            {
                _hardButtons[0].SetActive(false);
                _hardButtons[1].SetActive(true);
            }
            else
            {
                _hardButtons[0].SetActive(!DailyQuestModel.CanGetHardReward);
                // The timer is set only when the waiting button is switched on, even while the
                // list panel is hidden.
                if (_hardButtons[0].activeSelf)
                {
                    var timer = _hardButtons[0].GetComponentInChildren<TimerOnLabel>(true);
                    timer.Time = DailyQuestModel.UpdateTime;
                }

                _hardButtons[1].SetActive(DailyQuestModel.CanGetHardReward);
            }

            // Asking for a reposition and then repositioning at once lays out the fresh rows in
            // this frame before the scroll bar returns to the top.
            _table.repositionNow = true;
            _table.Reposition();
            _scrollBar.value = 0.0f;

            SetCalendar();
        }

        public void OnInjected()
        {
            _initialized = true;
            DailyQuestModel.OnDataChange += SetData;
            PlayerItemsModel.Inventory.OnCollectionChanged += SetData;
            AtticMediator.OnAtticDataChanged += SetData;
            SetData();
        }

        /// <summary>
        /// Fills the calendar starting two days before today. Item i gets CompletedHistory[i], and
        /// items past the end of the history count as not done. With five items and today the 10th,
        /// the items show the 8th through the 12th.
        /// </summary>
        private void SetCalendar()
        {
            var rewardBoxData = DailyQuestModel.RewardBoxData;

            // Converting to local time makes the day labels follow the player's own date.
            var date = CurrentTimeProvider.CurrentTimeUtc.ToLocalTime().AddDays(-2);
            for (int i = 0; i < _dailyQuestDateTimeItems.Length; i++)
            {
                _dailyQuestDateTimeItems[i].SetData(date, rewardBoxData.CompletedHistory.Length > i
                    ? rewardBoxData.CompletedHistory[i]
                    : false);
                date = date.AddDays(1);
            }
        }
    }
}
