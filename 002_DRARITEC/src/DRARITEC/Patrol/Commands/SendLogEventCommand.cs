/*
 * Sends one named statistics event with a string-to-string payload through StatisticsService when
 * executed, then raises Done at once.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Statistics;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class SendLogEventCommand:ICommand
    {
        public event Action Done = () => { };

        [Dependency]
        public StatisticsService StatisticsService { get; private set; }

        private readonly string _actionName;
        private readonly Dictionary<string,string> _valueDictionary;

        public SendLogEventCommand(string actionName, Dictionary<string,string> valueDictionary)
        {
            SceneObject.Builder.BuildUp(this);
            _actionName = actionName;
            // The caller's dictionary is kept by reference, not copied.
            _valueDictionary = valueDictionary;
        }

        public void Execute()
        {
            StatisticsService.LogEvent(_actionName, _valueDictionary);
            Done();
        }

        /// <summary>
        /// Undo makes no call, so nothing reverses the LogEvent call.
        /// </summary>
        public void Undo()
        {
            
        }
    }
}
