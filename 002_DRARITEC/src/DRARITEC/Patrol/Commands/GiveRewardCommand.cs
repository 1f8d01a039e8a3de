/*
 * Grants soft currency and opens the reward display. The amount is either fixed at construction
 * or, with the parameterless constructor, read at Execute time from the season quest reward table
 * and reported to statistics first.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Commands
{
    public class GiveRewardCommand : ICommand
    {
        private int _currencySoft;
        /// <summary>
        /// True when the amount must be looked up in Execute, where _currencySoft is then
        /// overwritten.
        /// </summary>
        private bool generatedValue;

        public event Action Done = () => { };

        [Dependency]
        public RewardMediator RewardMediator { get; private set; }

        [Dependency]
        public CurrencyModel CurrencyModel { get; private set; }

        [Dependency]
        public SeasonQuestsDB SeasonQuestsDb { get; private set; }

        [Dependency]
        public SeasonQuestsManager SeasonQuestsManager { get; private set; }

        public GiveRewardCommand(int val)
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);
            _currencySoft = val;
            generatedValue = false;
        }

        public GiveRewardCommand()
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);
            generatedValue = true;
        }

        public void Execute()
        {
            if (generatedValue)
            {
                // Clamps the index into the table: with 4 rows, a RewardToCurrentQuest of 7 reads
                // row 3 and -2 reads row 0.
                int restQuestNum = Mathf.Clamp(SeasonQuestsManager.RewardToCurrentQuest, 0,
                    SeasonQuestsDb.TimeRewardCoupleTable.Length - 1);
                _currencySoft = SeasonQuestsDb.TimeRewardCoupleTable[restQuestNum].Reward;
                
                var valueDictionary = new Dictionary<string, string>();
                valueDictionary.Add("soft", _currencySoft.ToString());
                // Created directly rather than through the factory; its own constructor calls
                // BuildUp, so StatisticsService is still injected.
                var commandlog = new SendLogEventCommand("SeasonQuest_Reward", valueDictionary);
                commandlog.Execute();
            }

            // Currency is granted before the reward display is initialised, and Done fires only
            // after both.
            CurrencyModel.GainCurrency(_currencySoft,
                CurrencyType.Soft);

            var rewardItems =
                new Dictionary<string, int>
                {
                    {"Soft", _currencySoft}
                };
            RewardMediator.InitReward(rewardItems);

            Done();
        }

        public void Undo()
        {
        }
    }
}
