/*
 * Defines season quests as serializable data and runs each one as a fixed chain of commands made
 * by CommandsFactory. Initialize builds the chain and starts the step at index State. Each step's
 * Done event calls NextState, which advances until the chain ends and then raises OnQuestComplete.
 * Because State is a data member, a restored quest resumes at the step it had reached.
 * SeasonQuestTemplate copies a template's quest and assigns it a random NPC allowed to host season
 * quests, and SeasonQuestsDB hands out such copies.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Nature;
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;
using DRARITEC.Generic.Extensions;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRARITEC.Patrol.Data.Definition.Quest
{
    /// <summary>
    /// With DataContract, Newtonsoft.Json writes only the DataMember fields; the action list and
    /// the event exist only at runtime.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SeasonQuest {
        #region Fields
        [DataMember(IsRequired = true)]
        public string Id;

        [HideInInspector, DataMember(IsRequired = true)]
        public InteractiveObjectID InteractiveObjectID;

        [DataMember(IsRequired = true)]
        public string FirstMessage;
        [DataMember(IsRequired = true)]
        public string FirstTitle;
        [DataMember(IsRequired = true)]
        public string FirstDescription;
        [DataMember(IsRequired = true)]
        public string Title;
        [DataMember(IsRequired = true)]
        public string Description;

        [DataMember(IsRequired = true)]
        public string[] Dialog;

        [DataMember(IsRequired = true)]
        public string[] FinalDialog;

        [DataMember(IsRequired = true)]
        public string DescriptionForQuestAfterColldown;

        [Header("Targets filter")]
        [DataMember(IsRequired = true)]
        public int TargetsAmount;

        [EnumFlags, DataMember(IsRequired = true)]
        public LightCycle LightCycle;

        [EnumFlags, DataMember(IsRequired = true)]
        public Weather Weather;

        [DataMember(IsRequired = true)]
        public CooldownParam CooldownParam;

        /// <summary>
        /// Index of the current step in _actions; it reaches _actions.Count, which is 17, once the
        /// last step finishes.
        /// </summary>
        [DataMember(IsRequired = true), HideInInspector]
        public int State;

        [DataMember(IsRequired = true), HideInInspector]
        public int RewardIndex;

        [JsonIgnore]
        private List<ICommand> _actions;
        
        /// <summary>
        /// Starting with an empty delegate lets the event be raised without a null check.
        /// </summary>
        public event Action OnQuestComplete = delegate { };
        #endregion

        public SeasonQuest() {
            _actions = new List<ICommand>();
            LightCycle = LightCycle.Morning;
            Weather = Weather.Clear;
        }
        /// <summary>
        /// Copies the data fields but starts an empty action list, so Initialize must run before
        /// the copy can execute or abort. The Dialog and FinalDialog arrays are shared with the
        /// source, not cloned.
        /// </summary>
        public SeasonQuest(SeasonQuest copy) {
            _actions = new List<ICommand>();
            Id = copy.Id;

            Title = copy.Title;
            Description = copy.Description;

            FirstMessage = copy.FirstMessage;
            FirstDescription = copy.FirstDescription;
            FirstTitle = copy.FirstTitle;

            Dialog = copy.Dialog;
           
            FinalDialog = copy.FinalDialog;

            TargetsAmount = copy.TargetsAmount;

            LightCycle = copy.LightCycle;
            Weather = copy.Weather;
            State = copy.State;

            InteractiveObjectID = copy.InteractiveObjectID;
            CooldownParam = copy.CooldownParam;
            DescriptionForQuestAfterColldown = copy.DescriptionForQuestAfterColldown;
        }

        /// <summary>
        /// Clears and rebuilds all 17 steps on each call, in a fixed order: announce, wait for an
        /// NPC tap, show dialog, add and await the generated quest, show the final dialog, pass it,
        /// wait out the cooldown, re-announce, wait for a tap, remove the quest, give the reward.
        /// Only the step at State is subscribed and executed, so State must lie within 0..16.
        /// </summary>
        public void Initialize() {
            var factory = new CommandsFactory();
            _actions.Clear();

            _actions.Add(factory.AddMessageToPlayer(new Message(Id, InteractiveObjectID.ToString(), RecencyStatus.New, FirstMessage)));
            _actions.Add(factory.AddTextQuestCommand(Id, FirstTitle, FirstDescription, InteractiveObjectID));
            _actions.Add(factory.WaitForNpcClick(InteractiveObjectID));
            _actions.Add(factory.RemoveMessageFromPlayer(Id));
            _actions.Add(factory.ShowDialogCommand(Dialog.RandomElement(), false, false, InteractiveObjectID));
            _actions.Add(factory.AddQuestBySeasonQuestTemplate(this, Id, InteractiveObjectID));
            _actions.Add(factory.WaitForCompleteQuest(Id));
            _actions.Add(factory.ShowDialogCommand(FinalDialog.RandomElement(), false, false, InteractiveObjectID));
            _actions.Add(factory.PassQuest(Id));
            _actions.Add(factory.AddWaitingQuestCommand(Id, Title, Description, InteractiveObjectID));
            _actions.Add(factory.WaitingForCooldawnQuestCommandd(Id));
            _actions.Add(factory.ChangeQuestCommand(Id, Title, DescriptionForQuestAfterColldown, InteractiveObjectID));
            _actions.Add(factory.AddMessageToPlayer(new Message(Id, InteractiveObjectID.ToString(), RecencyStatus.New, DescriptionForQuestAfterColldown)));
            _actions.Add(factory.WaitForNpcClick(InteractiveObjectID));
            _actions.Add(factory.RemoveMessageFromPlayer(Id));
            _actions.Add(factory.RemoveQuestCommand(Id));
            _actions.Add(factory.GiveRewardCommand());

            _actions[State].Done += NextState;
            _actions[State].Execute();
        }

        /// <summary>
        /// Undoes steps from the current one back to the first, in reverse order. It then resets
        /// State to 0 so the next Initialize starts over. It needs the list that Initialize builds.
        /// </summary>
        public void Abort() {
            for (var i = State; i >= 0; i--) {
                _actions[i].Undo();
            }

            State = 0;
        }

        /// <summary>
        /// Unsubscribes from the finished step before advancing, so a repeated Done from that
        /// command cannot advance the chain again.
        /// </summary>
        private void NextState() {
            _actions[State].Done -= NextState;
            State++;

            if (State < _actions.Count) {
                _actions[State].Done += NextState;
                _actions[State].Execute();
            } else {
                OnQuestComplete();
            }
        }
    }

    [Serializable]
    public class SeasonQuestTemplate {
        public SeasonQuest Quest;

        public SeasonQuestTemplate() {
            Quest = new SeasonQuest();

        }

        /// <summary>
        /// Picks a random NPC definition flagged CanGenerateSeasonQuest for the copied quest. If
        /// there is none, it logs an error and the quest keeps the template's InteractiveObjectID.
        /// </summary>
        public SeasonQuestTemplate(SeasonQuestTemplate copy, NpcDB npcDb) {
            var licenseSeasonQuestNPCs = npcDb.Npces.Where(y => y.CanGenerateSeasonQuest).ToList();
            var questCopy = new SeasonQuest(copy.Quest);

            if (licenseSeasonQuestNPCs.Count > 0) {
                questCopy.InteractiveObjectID = licenseSeasonQuestNPCs[UnityEngine.Random.Range(0, licenseSeasonQuestNPCs.Count)].ID;
            } else {
                Debug.LogError("Can't find NPC with \"CanGenerateSeasonQuest\" flag");
            }

            Quest = questCopy;
        }
    }

    [CreateAssetMenu(menuName = "DB/SeasonQuestsDB")]
	public class SeasonQuestsDB : ScriptableObject {
        public int UpdateHour;
        public int UpdateMinute;

#pragma warning disable 0649
        [SerializeField] private SeasonQuestTemplate[] SeasonQuests;
        public TimeRewardCoupleData[] TimeRewardCoupleTable;
#pragma warning restore 0649

        public SeasonQuestTemplate[] AllSeasonQuests { get { return SeasonQuests; } }

        /// <summary>
        /// Returns a fresh copy of a random template, so the asset's own quest stays untouched. The
        /// array needs at least one entry, because Random.Range(0, 0) returns 0 and indexing would
        /// fail.
        /// </summary>
        public SeasonQuestTemplate GetSomeSeasonQuestTemplate(NpcDB NpcDB) {
            return new SeasonQuestTemplate(SeasonQuests[Random.Range(0, SeasonQuests.Length)], NpcDB);
        }
    }

	[Serializable]
    public class TimeRewardCoupleData {
        public int Cooldown;
        public int Reward;
    }
}
