/*
 * Shows a character message before the green magic tutorial. After a continue click it highlights
 * the magic menu, and after a menu click it highlights the green magic item. OnClickedMagicMenu
 * swaps the menu's highlight and subscription for the item's. A click on the item, or a call to
 * Stop, runs CompleteHS, which clears both highlights, both click subscriptions and the continue
 * handler.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{

    public class HSGreenMagicTutor : IStrategy
    {
        private IStrategyContext _context;
        [Dependency]
        public DialogueMediator DialogueMediator { get; set; }

        public void Run(IStrategyContext context)
        {
            _context = context;
            DialogueMediator.ContinueButtonClicked += OnDialogContinued;
            DialogueMediator.ShowMessage(InteractiveObjectID.NPC_Masha,Localization.Get("SCRIPTABLE_TEXTDB_TEXT_HSSPAWNMAGICTUTORMAGICTUTORIALVARYABEFORECAST"),false,false);
        }

        public void Stop()
        {
            CompleteHS();
        }

        private void OnDialogContinued()
        {
            // Runs on every continue click until CompleteHS unhooks it, and re-enables the menu
            // highlight each time.
            _context.SetParticlesEnabled(PointName.MagicMenu,true);
            _context.SubscribeForClickEvent(OnClickedMagicMenu,PointName.MagicMenu);
        }

        private void OnClickedMagicMenu()
        {
            _context.UnSubscribeForClickEvent(OnClickedMagicMenu,PointName.MagicMenu);
            _context.SubscribeForClickEvent(OnClickedMagic,PointName.MagicGreenItem);
            _context.SetParticlesEnabled(PointName.MagicMenu,false);
            _context.SetParticlesEnabled(PointName.MagicGreenItem,true);

        }

        private void OnClickedMagic()
        {
          CompleteHS();  
        }

        private void CompleteHS()
        {
            _context.SetParticlesEnabled(PointName.MagicGreenItem,false);
            _context.SetParticlesEnabled(PointName.MagicMenu,false);
            // The magic menu click subscription is removed here as well, in case the menu was never
            // clicked.
            _context.UnSubscribeForClickEvent(OnClickedMagicMenu,PointName.MagicMenu);
            _context.UnSubscribeForClickEvent(OnClickedMagic,PointName.MagicGreenItem);
            // Unhooking the continue event here stops later continue clicks from relighting the
            // menu after completion.
            DialogueMediator.ContinueButtonClicked -= OnDialogContinued;
        }
    }
}
