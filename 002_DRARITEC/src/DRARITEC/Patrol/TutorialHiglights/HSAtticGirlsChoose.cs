/*
 * Tutorial strategy for choosing the girls in the attic. It waits for the received-items window to
 * be dismissed by its OK button or its fade, then shows a message. After the message is continued
 * it lights the girls selection and listens for the confirm window, for taps on the phone, pedia
 * or inventory HUD buttons, and for any screen press. The confirm window, or any of those other
 * inputs, hides the tooltip and the highlight. Stop removes every subscription, whatever step was
 * reached.
 */
using Assets.Scripts.UI.InputPanel;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.UI.Attic;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSAtticGirlsChoose : IStrategy
    {
        [Dependency] public CharacterChangeMediator ChangeMediator { get; set; }
        [Dependency] public DialogueMediator DialogueMediator { get; set; }
        [Dependency] public TextDB TMessagesDb { get; set; }
        [Dependency] public GameInputMediator GameInputMediator { get; set; }

        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            _context.SubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsOk);
            _context.SubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsFade);
        }

        public void Stop()
        {
            _context.SetParticlesEnabled(PointName.AtticGirlsSelection, false);
            _context.UnSubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsOk);
            _context.UnSubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsFade);
            ChangeMediator.OnConfirmWindowShown -= OnGirlsConfirmOpened;
            GameInputMediator.OnPressDown -= OnPressedDown;
            DialogueMediator.ContinueButtonClicked -= OnDialogContinued;
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudPhone);
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudFamilliarPedia);
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudInventory);
        }

        private void OnGetParkKeyOk()
        {
            // Both dismiss points share this handler, so both are unsubscribed to keep the message
            // from being shown twice.
            _context.UnSubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsOk);
            _context.UnSubscribeForClickEvent(OnGetParkKeyOk, PointName.ReceivedItemsFade);
            DialogueMediator.ContinueButtonClicked += OnDialogContinued;
            DialogueMediator.ShowMessage(TMessagesDb.GetMessageData(TutorialMessage.GirlsInAtticChange).MessageText,
                false, false);
        }

        private void OnDialogContinued()
        {
            DialogueMediator.ContinueButtonClicked -= OnDialogContinued;
            _context.SetParticlesEnabled(PointName.AtticGirlsSelection, true);
            ChangeMediator.OnConfirmWindowShown += OnGirlsConfirmOpened;
            _context.SubscribeForClickEvent(OnOtherButonClicked, PointName.HudPhone);
            _context.SubscribeForClickEvent(OnOtherButonClicked, PointName.HudFamilliarPedia);
            _context.SubscribeForClickEvent(OnOtherButonClicked, PointName.HudInventory);
            GameInputMediator.OnPressDown += OnPressedDown;
        }

        /// <summary>
        /// Any press anywhere counts as leaving the selection; the press position is not used.
        /// </summary>
        private void OnPressedDown(UnityEngine.Vector2 v2)
        {
            OnOtherButonClicked();
        }

        /// <summary>
        /// Only the highlight and the distraction listeners are removed here; OnConfirmWindowShown
        /// stays subscribed, so the confirm window can still run OnGirlsConfirmOpened later.
        /// </summary>
        private void OnOtherButonClicked()
        {
            DialogueMediator.HideTooltip();
            _context.SetParticlesEnabled(PointName.AtticGirlsSelection, false);
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudPhone);
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudFamilliarPedia);
            _context.UnSubscribeForClickEvent(OnOtherButonClicked, PointName.HudInventory);
            GameInputMediator.OnPressDown -= OnPressedDown;
        }

        /// <summary>
        /// The confirm window ends this hint: highlight, tooltip and press listener are cleared,
        /// while the HUD button listeners stay until Stop or one of those buttons is clicked.
        /// </summary>
        private void OnGirlsConfirmOpened()
        {
            GameInputMediator.OnPressDown -= OnPressedDown;
            _context.SetParticlesEnabled(PointName.AtticGirlsSelection, false);
            DialogueMediator.HideTooltip();
            ChangeMediator.OnConfirmWindowShown -= OnGirlsConfirmOpened;
        }
    }
}
