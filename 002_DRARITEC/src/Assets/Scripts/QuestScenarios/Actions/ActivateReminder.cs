using Assets.Scripts.QuestScenarios.Reminders;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using UnityDI;

namespace Assets.Scripts.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Starts a reminder of the chosen kind and finishes once the player has done
    /// what it asks.
    /// </summary>
    public sealed class ActivateReminder : ScenarioBaseAction
    {
        #region Inspector properties
        /// <summary>
        /// Which reminder ReminderFactory makes; only the matching field below is read.
        /// </summary>
        public ReminderType ReminderType;

        /// <summary>
        /// Seconds before the reminder is shown.
        /// </summary>
        public float ReminderTimer;

        /// <summary>
        /// ClickNpc: the object to click.
        /// </summary>
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectIDToClick;

        /// <summary>
        /// Collect: the kind of collectable to pick up.
        /// </summary>
        public CollectableType CollectableType;

        /// <summary>
        /// BuyItem: the item to buy.
        /// </summary>
        public string ItemName;

        /// <summary>
        /// EnterLocation: the teleport that must complete.
        /// </summary>
        public Teleport LocationToEnter;

        /// <summary>
        /// OpenInterfaceWindow: the window to open.
        /// </summary>
        public UIWindow UIWindowToOpen;
        #endregion

        private BaseReminder _reminder;

        [Dependency]
        public ReminderFactory ReminderFactory { private get; set; }

        /// <summary>
        /// The reminder subscribes to what it watches in Initialize, so the handlers are attached
        /// before that call.
        /// </summary>
        public override void OnDerivedEnter()
        {
            _reminder = ReminderFactory.CreateReminder(ReminderType, this);
            _reminder.ConditionFullfiled += OnConditionFullfiled;
            _reminder.Initialize(this);
        }

        public override void OnDerivedExit()
        {
            Detach();
        }

        private void OnConditionFullfiled()
        {
            Detach();
            Finish();
        }

        /// <summary>
        /// The reminder itself has no way to stop; once detached, its late events reach no one.
        /// </summary>
        private void Detach()
        {
            if (_reminder != null)
            {
                _reminder.ConditionFullfiled -= OnConditionFullfiled;
                _reminder = null;
            }
        }
    }
}
