/*
 * Upgrades a version 3 save to version 4. It resets clothing data to an empty dictionary and an
 * empty purchase list, then sets the magic-panel GUI flags from tutorial progress as judged by
 * IsTutorStatePassed. The magic control needs "State 31", and the blue and red buttons need "State
 * 128".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using DRARITEC.Patrol.Interactivity.Character;

namespace DRARITEC.Patrol.Data.State
{
    public class GameState3To4Converter : IDataConverter
    {
        public JObject Convert(JObject obj)
        {
            try
            {
                obj["JSonVersion"] = 4;

                Dictionary<CharacterType, string> storageTokensDict = new Dictionary<CharacterType, string>();
                // Any stored clothing data is replaced, not merged.
                obj["ClothesDatas"] = JToken.FromObject(storageTokensDict);

                List<string> purchasedClothes = new List<string>();
                obj["PurchasedClothes"] = JToken.FromObject(purchasedClothes);

                bool showMagicPanel = IsTutorStatePassed(obj, "State 31");
                bool magicPanelFullUnlocked = IsTutorStatePassed(obj, "State 128");

                JToken guiControlsToken = obj["GuiControlsState"];
                // Without GuiControlsState the flags are computed but never written.
                if (guiControlsToken != null)
                {
                    guiControlsToken["MagicControl"] = JToken.FromObject(showMagicPanel);
                    guiControlsToken["BlueMagicButtonInMagicPanel"] = JToken.FromObject(magicPanelFullUnlocked);
                    guiControlsToken["RedMagicButtonInMagicPanel"] = JToken.FromObject(magicPanelFullUnlocked);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                Debug.LogException(ex);
            }

            return obj;
        }
        
        public int FromVersion
        {
            get { return 3; }
        }


        /// <summary>
        /// Returns true outright if any Unlock2 to Unlock6 scenario exists, whatever stateName is.
        /// Otherwise it searches Unlock1_Tutorial's ExecutedActions, which may be a bare array or a
        /// wrapper whose "$values" holds it. A missing ScenarioSaves, tutorial or action list
        /// yields false. Example: a save holding only Unlock1_Tutorial with ["State 31"] gives true
        /// for "State 31" and false for "State 128", so the magic control shows while both coloured
        /// buttons stay off.
        /// </summary>
        bool IsTutorStatePassed(JObject obj, string stateName)
        {
			JObject scenariosToken = obj["ScenarioSaves"] as JObject;

			if (scenariosToken == null) return false;

			JObject scen2 = scenariosToken["Unlock2_Busstop"] as JObject;
			JObject scen3 = scenariosToken["Unlock3_Labyrinth"] as JObject;
			JObject scen4 = scenariosToken["Unlock4_Skatepark"] as JObject;
			JObject scen5 = scenariosToken["Unlock5_Hauntedhouse"] as JObject;
			JObject scen6 = scenariosToken["Unlock6_Watermansmanor"] as JObject;

			if (scen2 != null || scen3 != null || scen4 != null || scen5 != null || scen6 != null)
			{
				return true;
			}

            JObject scenario  = scenariosToken["Unlock1_Tutorial"] as JObject;

            if (scenario == null) return false;

            JArray executedActionsArray = scenario["ExecutedActions"] as JArray;
            if (executedActionsArray != null)
            {
                return executedActionsArray.Any(x => x.Value<string>() == stateName);
            }
            else
            {
                JObject executedActions = scenario["ExecutedActions"] as JObject;
                if (executedActions != null)
                {
                    JArray actions = executedActions["$values"] as JArray;

                    if (actions != null)
                    {
                        return actions.Any(x => x.Value<string>() == stateName);
                    }
                }
            }

            return false;
        }
    }
}
