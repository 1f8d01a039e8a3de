using Assets.Scripts.QuestScenarios.Reminders;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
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

        /// <summary>
        /// The hint shown in the dialogue's tooltip once the timer runs out.
        /// </summary>
        public string Text;
        #endregion

        private BaseReminder _reminder;
        private bool _shown;

        [Dependency]
        public ReminderFactory ReminderFactory { private get; set; }

        [Dependency]
        public DialogueMediator DialogueMediator { private get; set; }

        [Dependency]
        public IHelpArrowController HelpArrow { private get; set; }

        /// <summary>
        /// The reminder subscribes to what it watches in Initialize, so the handlers are attached
        /// before that call.
        /// </summary>
        public override void OnDerivedEnter()
        {
            _reminder = ReminderFactory.CreateReminder(ReminderType, this);
            _reminder.ConditionFullfiled += OnConditionFullfiled;
            _reminder.ShowReminder += OnShowReminder;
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
        /// The tooltip tells what to do; a reminder to tap someone also points the arrow at them.
        /// </summary>
        private void OnShowReminder()
        {
            _shown = true;
            DialogueMediator.ShowTooltip(Text);
            if (ReminderType == ReminderType.ClickNpc)
            {
                HelpArrow.EnableArrow(InteractiveObjectIDToClick);
            }
        }

        /// <summary>
        /// The reminder itself has no way to stop; once detached, its late events reach no one.
        /// A hint on show goes with it.
        /// </summary>
        private void Detach()
        {
            if (_reminder != null)
            {
                _reminder.ConditionFullfiled -= OnConditionFullfiled;
                _reminder.ShowReminder -= OnShowReminder;
                _reminder = null;
            }
            if (_shown)
            {
                _shown = false;
                DialogueMediator.HideTooltip();
                if (ReminderType == ReminderType.ClickNpc)
                {
                    HelpArrow.DisableArrow();
                }
            }
        }
    }
}
