/*
 * Unity asset holding daily quest settings and, for each daily activity, an array of quest
 * templates filled in the inspector. GetTemplateByActivity picks one template at random from the
 * matching array, and GetAllTemplates gathers the templates of all four arrays into a single list.
 * The hidden NewQuestsEachSeconds and Quests fields stay serialized but are not shown in the
 * inspector.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.State;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRARITEC.Patrol.Data.Definition.Quest {
	[CreateAssetMenu(menuName = "DB/DailyQuest")]
	public class DailyQuestDB : ScriptableObject {
        [HideInInspector] public int NewQuestsEachSeconds;
        [HideInInspector] public QuestDefinition[] Quests;

        [Header("Chest setting")]
        public int SoftByDailyQuests;

        [Header("Update time by UTC")] 
        public int Hour;
        public int Minute;

        [Header("Templates"), SerializeField]
        private DailyQuestTemplate[] PhotoFamiliarTemplates;
        [SerializeField] private DailyQuestTemplate[] CutPlantTemplates;
	    [SerializeField] private DailyQuestTemplate[] BuyItemTemplates;
	    [SerializeField] private DailyQuestTemplate[] WatchAdsTemplates;

	    /// <summary>
	    /// Random.Range with int bounds excludes the upper bound, so the index always stays inside
	    /// the array. An empty array logs an error and returns null, and an activity with no case
	    /// also returns null, so callers must handle null.
	    /// </summary>
	    public DailyQuestTemplate GetTemplateByActivity(DailyActivity activity) {
	        switch (activity) {
	            case DailyActivity.PhotoFamiliar:
	                if(PhotoFamiliarTemplates.Length == 0) {
	                    Debug.LogError("Templates of activity \"PhotoFamiliar\" is not exists");
	                    return null;
	                }
	                return PhotoFamiliarTemplates[Random.Range(0, PhotoFamiliarTemplates.Length)];
	            
	            case DailyActivity.CutThePlant:
	                if (CutPlantTemplates.Length == 0) {
	                    Debug.LogError("Templates of activity \"CutPlant\" is not exists");
	                    return null;
	                }
	                return CutPlantTemplates[Random.Range(0, CutPlantTemplates.Length)];
	                
                case DailyActivity.BuyItem:
                    if (BuyItemTemplates.Length == 0) {
                        Debug.LogError("Templates of activity \"BuyItems\" is not exists");
                        return null;
                    }
                    return BuyItemTemplates[Random.Range(0, BuyItemTemplates.Length)];

                case DailyActivity.WatchAds:
	                if (WatchAdsTemplates.Length == 0) {
	                    Debug.LogError("Templates of activity \"WatchAds\" is not exists");
	                    return null;
	                }
	                return WatchAdsTemplates[Random.Range(0, WatchAdsTemplates.Length)];
            }

	        return null;
	    }

	    /// <summary>
	    /// Builds a new list on each call, in the fixed order photo, cut plant, buy item, watch
	    /// ads. The list holds the asset's own template instances, not copies.
	    /// </summary>
	    public List<DailyQuestTemplate> GetAllTemplates() {
	        var res = new List<DailyQuestTemplate>();

	        res.AddRange(PhotoFamiliarTemplates);
            res.AddRange(CutPlantTemplates);
            res.AddRange(BuyItemTemplates);
            res.AddRange(WatchAdsTemplates);

	        return res;
	    }
	}


    [Serializable]
    public class QuestDefinition {
        public string Name;
        public int Reward;
    }
}
