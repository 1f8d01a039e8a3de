/*
 * Fills one row of a daily-quest list from a DailyQuest. It builds a header from localized name
 * pieces, a progress bar with a done/target count and the reward. It then shows one of two views,
 * depending on whether DailyQuestModel says the quest can be passed. SetData must run before
 * PassDailyQuest, since it stores the quest that PassDailyQuest hands back to the model.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using System.Linq;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class DailyQuestListViewItem : SceneObject
    {
        private const string _keyName = "SCRIPTABLE";

        [SerializeField]
        private UILabel _headerName;
        [SerializeField]
        private UILabel _result;
        [SerializeField]
        private GameObject _inProgressView;
        [SerializeField]
        private GameObject _doneView;
        [SerializeField]
        private UILabel _reward;
        [SerializeField]
        private UISprite _progress;

        private DailyQuest _DailyQuest;

        [Dependency]
        public DailyQuestModel DailyQuestModel { get; private set; }

        public void SetData(DailyQuest quest)
        {
            this._DailyQuest = quest;

            // The name is cut at each occurrence of the key, and every piece gets the key put back
            // in front before lookup. For example, "SCRIPTABLEAxSCRIPTABLEBy" becomes the keys
            // "SCRIPTABLEAx" and "SCRIPTABLEBy". RemoveEmptyEntries drops the empty piece that
            // comes before the leading key.
            string[] newArrayName = quest.Name.Split(new string[] { _keyName }, global::System.StringSplitOptions.RemoveEmptyEntries)
                .Select(x => Localization.Get(x.Insert(0, _keyName))).ToArray();

            string name = string.Empty;

            foreach (var t in newArrayName)
            {
                name += t + " ";
            }

            _headerName.SetText(name);
            _progress.fillAmount = (float)quest.AddedItemsPool.Sum(x => x.Quantity) / (float)quest.Targets.Sum(x => x.Quantity);
            _result.SetText($"{quest.AddedItemsPool.Sum(x => x.Quantity)}/{quest.Targets.Sum(x => x.Quantity)}");
            _reward.text = quest.Soft.ToString();
            SetView(quest);
        }

        private void SetView(DailyQuest dailyQuest)
        {
            bool questcanbepassed = DailyQuestModel.DailyQuestCanBePassed(dailyQuest);

            this._inProgressView.SetActive(!questcanbepassed);
            this._doneView.SetActive(questcanbepassed);
        }

        public void PassDailyQuest()
        {
            DailyQuestModel.PassDailyQuest(_DailyQuest);
        }
    }

}
