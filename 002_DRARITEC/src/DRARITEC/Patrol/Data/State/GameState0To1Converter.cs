/*
 * Upgrades a save JSON tree in place from version 0 to version 1. It retypes the pedia object,
 * reshapes shop and offer entries, resets spells and drops obsolete keys. It also back-fills
 * tutorial, daily-quest and attic-upgrade data for players judged to have reached the relevant
 * tutorial steps. Progress is judged the same way in three places: if Unlock1_Tutorial exists, its
 * ExecutedActions "$values" are searched for a state name; otherwise having any of the Unlock2 to
 * Unlock6 scenarios counts as progress. Any exception is logged, and the partly converted object
 * is still returned, so changes made before the failure remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.QuestScenarios;

namespace DRARITEC.Patrol.Data.State
{
    public sealed class GameState0To1Converter : IDataConverter
    {
        public JObject Convert(JObject obj)
        {
			try
			{
				// The "$type" hint makes Newtonsoft rebind the pedia object to PediaCollection
				// when type-name handling reads it back; it reads the hint only as the first member.
				JObject pediaToken = obj["Pedia"] as JObject;
				if (pediaToken != null && pediaToken.HasValues)
				{
					// Removing the key before AddFirst leaves exactly one hint, placed ahead of
					// the other members.
					pediaToken.Remove("$type");
					pediaToken.AddFirst(new JProperty("$type", "DRARITEC.Patrol.Data.State.PediaCollection, Assembly-CSharp"));
				}

				JToken shopState = obj["ShopStates"];
				if (shopState != null  && shopState.HasValues)
				{

					// The entries are read from the "$values" array of the type-name wrapper
					// object stored under ShopStates.
					JToken shopStatesToken = shopState["$values"];
					if (shopStatesToken is JArray)
					{
						JArray shopStatesArray = shopStatesToken as JArray;

						foreach (JToken shopStateToken in shopStatesArray)
						{
							var jShopState = (JObject) shopStateToken;

							JToken completeDateTimeToken = jShopState["CompleteDateTime"];

							if (completeDateTimeToken != null)
							{
								// CompleteDateTime is carried over as NextRefreshDateTime, then
								// the old key and InProgress are removed. Entries without
								// CompleteDateTime just lose both keys.
								jShopState["NextRefreshDateTime"] = completeDateTimeToken;
							}

							jShopState.Remove("CompleteDateTime");
							jShopState.Remove("InProgress");

						}
					}
				}
				{
					
					JToken offersQueue = obj["OffersQueue"];

					if (offersQueue != null && offersQueue.HasValues)
					{

						JToken offersQueueToken = offersQueue["$values"];

						if (offersQueueToken is JArray)
						{
							JArray offersQueueArray = offersQueueToken as JArray;

							foreach (JToken offersQueueJToken in offersQueueArray)
							{
								var jOffersQueue = (JObject) offersQueueJToken;

								// Every queued offer gets DateTime.MinValue as its PurchaseTime.
								// JObject.Add throws if the key already exists, and the catch
								// below then logs it and ends the conversion.
								jOffersQueue.Add("PurchaseTime", DateTime.MinValue);
							}
						}
					}

					//Удаляем заклинания из книги
					obj.Remove("SpellActiveBook");


					var spellsList = new List<SpellActive>();

					// Replaces whatever spell list was stored with an empty JSON array.
					obj["SpellsList"] = JToken.FromObject(spellsList);

					//End spells
					obj.Remove("Version");

					// From here on the object reports version 1, which is what lets the actualizer
					// move on to the next converter.
					obj["JSonVersion"] = 1;

					//Обновление туториала и полигонов

					//Начало
					JObject scenariosToken = obj["ScenarioSaves"] as JObject;

					if (scenariosToken != null)
					{
						// A save that has Unlock1_Tutorial gets Attic_tutor only once "State 26"
						// was executed. A save without it gets Attic_tutor if any later unlock
						// scenario exists.
						JObject scenarios  = scenariosToken["Unlock1_Tutorial"] as JObject;
						if (scenarios != null)
						{
							JObject executedActions = scenarios["ExecutedActions"] as JObject;


							if (executedActions != null)
							{
								JArray actions = executedActions["$values"] as JArray;

								if (actions != null)
								{
									if (actions.Any(x => x.Value<string>() == "State 26"))
									{
										// Adds an empty scenario save with no executed actions and
										// an empty state name and time pointer. Add throws if
										// Attic_tutor is already present.
										scenariosToken.Add("Attic_tutor", JToken.FromObject(new ScenarioSave
										{
											ExecutedActions = new string[0],
											ScenarioName = "Attic_tutor",
											SavedStateName = string.Empty,
											TimePointer = string.Empty
										}));
									}
								}
							}
						}
						else
						{
							JObject scen2 = scenariosToken["Unlock2_Busstop"] as JObject;
							JObject scen3 = scenariosToken["Unlock3_Labyrinth"] as JObject;
							JObject scen4 = scenariosToken["Unlock4_Skatepark"] as JObject;
							JObject scen5 = scenariosToken["Unlock5_Hauntedhouse"] as JObject;
							JObject scen6 = scenariosToken["Unlock6_Watermansmanor"] as JObject;

							if (scen2 != null || scen3 != null || scen4 != null || scen5 != null || scen6 != null)
							{
								scenariosToken.Add("Attic_tutor", JToken.FromObject(new ScenarioSave
								{
									ExecutedActions = new string[0],
									ScenarioName = "Attic_tutor",
									SavedStateName = string.Empty,
									TimePointer = string.Empty
								}));
							}
						}
					}

					//Конец



					//Обновляем мессаджи 
					JObject messages = obj["Messages"] as JObject;

					if (messages != null)
					{
						// Deletes this single message entry by key; all other messages are kept.
						messages.Remove("Upgrade_forest_bridge_0-1");	
					}

					//Удаление старого состояния атик
					obj.Remove("AtticState");


					//Обновление даийлики
					JObject dailyQuestGeneratorActivateToken = obj["DailyQuestGeneratorActivate"] as JObject;

					if (dailyQuestGeneratorActivateToken != null)
					{
						JArray dailyQuestGeneratorActivate = dailyQuestGeneratorActivateToken["$values"] as JArray;

						if (dailyQuestGeneratorActivate != null && scenariosToken != null)
						{
							JObject scen1 = scenariosToken["Unlock1_Tutorial"] as JObject;
							if (scen1 != null)
							{
								JObject executedActions = scen1["ExecutedActions"] as JObject;

								if (executedActions != null)
								{
									JArray actions = executedActions["$values"] as JArray;

									if (actions != null)
									{
										// Appends one flag that is true when "State 127" was
										// executed. If the save has neither the tutorial nor any
										// later scenario, nothing is appended.
										dailyQuestGeneratorActivate.Add(actions.Any(x => x.Value<string>() == "State 127"));
									}
								}
							}
							else
							{
								JObject scen2 = scenariosToken["Unlock2_Busstop"] as JObject;
								JObject scen3 = scenariosToken["Unlock3_Labyrinth"] as JObject;
								JObject scen4 = scenariosToken["Unlock4_Skatepark"] as JObject;
								JObject scen5 = scenariosToken["Unlock5_Hauntedhouse"] as JObject;
								JObject scen6 = scenariosToken["Unlock6_Watermansmanor"] as JObject;

								if (scen2 != null || scen3 != null || scen4 != null || scen5 != null || scen6 != null)
								{
									dailyQuestGeneratorActivate.Add(true);
								}
							}
						}
					}



					//////////////////////////////////////////////////////////////////////////////
					//Бонус за vk
					obj.Add("VKRewardReceived", false);

					/////////////////////////////////////////////////////////////////////////////
					//Улучшения локаций

					if (scenariosToken != null)
					{
						JObject scen1 = scenariosToken["Unlock1_Tutorial"] as JObject;
						if (scen1 != null)
						{
							JObject executedActions = scen1["ExecutedActions"] as JObject;

							if (executedActions != null)
							{
								JArray actions = executedActions["$values"] as JArray;

								// The attic upgrade is granted once "State 46" has been executed,
								// or in the else branch when any later unlock scenario exists.
								if (actions != null && actions.Any(x => x.Value<string>() == "State 46"))
								{
									var locUpgrades = obj["LocationUpgrades"];
									if (locUpgrades != null)
									{
										JArray locUpgradesArray = locUpgrades["$values"] as JArray;
										if (locUpgradesArray != null)
										{
											//Открываем апгрейд
											var attic = new LocationUpgradesState
											{
												ID = LocationUpgradeID.UP_Attic_Attic,
												Level = 1,
												CompleteDateTime = DateTime.MinValue,
												LocationUpgradeState = LocationUpgradeState.Ready,
												SceneUnlockId = UnlockID.UL_Attic,
												MaxLevel = 3,
												UnlockId = UnlockID.UL_Attic
											};

											// The attic starts at level 1 of 3, Ready, with
											// MinValue as its completion time. It is appended, so
											// an attic entry already in the array would end up
											// twice.
											JToken jAttic = JToken.FromObject(attic);
											locUpgradesArray.Add(jAttic);
										}
									}
								}
							}
						}
						else
						{
							JObject scen2 = scenariosToken["Unlock2_Busstop"] as JObject;
							JObject scen3 = scenariosToken["Unlock3_Labyrinth"] as JObject;
							JObject scen4 = scenariosToken["Unlock4_Skatepark"] as JObject;
							JObject scen5 = scenariosToken["Unlock5_Hauntedhouse"] as JObject;
							JObject scen6 = scenariosToken["Unlock6_Watermansmanor"] as JObject;

							if (scen2 != null || scen3 != null || scen4 != null || scen5 != null || scen6 != null)
							{
								var locUpgrades = obj["LocationUpgrades"];
								if (locUpgrades != null)
								{
									JArray locUpgradesArray = locUpgrades["$values"] as JArray;
									if (locUpgradesArray != null)
									{
										var attic = new LocationUpgradesState
										{
											ID = LocationUpgradeID.UP_Attic_Attic,
											Level = 1,
											CompleteDateTime = DateTime.MinValue,
											LocationUpgradeState = LocationUpgradeState.Ready,
											SceneUnlockId = UnlockID.UL_Attic,
											MaxLevel = 3,
											UnlockId = UnlockID.UL_Attic
										};

										// Same attic upgrade entry as in the tutorial branch
										// above.
										JToken jAttic = JToken.FromObject(attic);
										locUpgradesArray.Add(jAttic);
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Logs the message and the full exception; obj is still returned below.
				Debug.LogError(ex.Message);
				Debug.LogException(ex);
			}
        	return obj;
        }

        /// <summary>
        /// The actualizer picks this converter when the stored JSonVersion is 0, missing or not an
        /// integer.
        /// </summary>
        public int FromVersion
        {
            get { return 0; }
        }
    }
}
