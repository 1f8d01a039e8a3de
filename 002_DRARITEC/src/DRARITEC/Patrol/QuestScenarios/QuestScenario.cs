/*
 * Base for scenarios that run a list of commands one after another and report completion with
 * their id. State is the index of the current command and is serialized along with the id. Execute
 * starts the command at State, and each Done moves on to the next command until the last one, when
 * OnQuestComplete fires. Subclasses implement Initilize and ExtraAbortOperations.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;
using Newtonsoft.Json;
using DRARITEC.Patrol.Commands;
using System.Collections.Generic;

namespace DRARITEC.Patrol.QuestScenarios
{
    [DataContract]
    public abstract class QuestScenario
    {
        [DataMember(IsRequired = true)]
        [HideInInspector]
        public string QuestScenarioId;

        [DataMember(IsRequired = true)]
        [HideInInspector]
        public int State;

        [JsonIgnore]
        protected CommandsFactory Factory = new CommandsFactory();

        [JsonIgnore]
        protected List<ICommand> _actions = new List<ICommand>();

        /// <summary>
        /// Starts with an empty handler, so raising it in NextState needs no null check.
        /// </summary>
        private event Action<string> OnQuestCompleteEvent = (string id) => { };

        public event Action<string> OnQuestComplete
        {
            add
            {
                OnQuestCompleteEvent += value;
            }
            remove
            {
                OnQuestCompleteEvent -= value;
            }
        }

        public abstract void Initilize();

        public void Abort()
        {
            // Undoes commands from the current one back to the first, inclusive and in reverse
            // order. Example: a State of 2 undoes commands 2, 1 and 0.
            for (int i = State; i >= 0; i--)
            {
                _actions[i].Undo();
            }
            State = 0;
            ExtraAbortOperations();
        }

        public abstract void ExtraAbortOperations();

        /// <summary>
        /// Starts at the current State, so a scenario restored with a non-zero State resumes at
        /// that command.
        /// </summary>
        protected void Execute()
        {
            if (_actions.Count > 0)
            {
                _actions[State].Done += NextState;
                _actions[State].Execute();
            }
            else
            {
                Debug.LogError("There are no commands in list");
            }
        }

        private void NextState()
        {
            // Detaching first keeps a later Done from the same command from advancing the scenario
            // twice.
            _actions[State].Done -= NextState;
            if (State + 1 < _actions.Count)
            {
                State++;
                _actions[State].Done += NextState;
                _actions[State].Execute();
            }
            else
            {
                OnQuestCompleteEvent(QuestScenarioId);
            }
        }

    }

}
