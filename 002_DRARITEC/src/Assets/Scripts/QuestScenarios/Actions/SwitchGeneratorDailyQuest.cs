/*
 * Sets which daily-quest generators are active from four inspector flags, writing them as one bool
 * array on DailyQuestModel, then finishes.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityDI;

namespace Assets.Scripts.QuestScenarios.Actions
{
    public class SwitchGeneratorDailyQuest : ScenarioBaseAction
    {
        public bool EnablePhotoFamiliars;
        public bool EnableCutPlants;
        public bool EnableBuyItems;
        public bool EnableAdsQuests;


        [Dependency]
        public DailyQuestModel DailyQuestModel
        {
            get;
            private set;
        }

        public override void OnDerivedEnter()
        {
            // The position of each flag carries its meaning: 0 photo familiars, 1 cut plants, 2
            // buy items, 3 ads quests. Each run replaces the whole array rather than updating
            // single entries.
            DailyQuestModel.GeneratorIsActive = new[] 
            {
                EnablePhotoFamiliars,
                EnableCutPlants,
                EnableBuyItems,
                EnableAdsQuests
            };
            Finish();

        }
    }
}
