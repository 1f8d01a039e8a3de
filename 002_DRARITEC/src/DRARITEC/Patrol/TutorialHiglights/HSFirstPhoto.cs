/*
 * Waits for the photo panel to open, then shows the first-photo tooltip and highlights the photo
 * button until it is clicked. Run only hooks PhotoMediator.PhotoPanelOpened. OnPhotoOpened unhooks
 * it, shows the tooltip, subscribes ClickedPhoto and lights the button. ClickedPhoto and Stop both
 * undo the button subscription and the particles and hide the tooltip, so a Stop after completion
 * repeats removals already done.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UI.MiniGames;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFirstPhoto : IStrategy
    {
        private bool _complete;
        private IStrategyContext _context;

        [Dependency] public PhotoMediator PhotoMediator { get; set; }

        [Dependency] public DialogueMediator DialogueMediator { get; set; }

        [Dependency] public TextDB TMessagesDb { get; set; }

        public void Run(IStrategyContext context)
        {
            _context = context;

            // Nothing is highlighted until the panel opens; if Stop runs first, it removes this
            // handler from PhotoMediator.
            PhotoMediator.PhotoPanelOpened+=OnPhotoOpened;
            
        }

        private void ClickedPhoto()
        {
            _context.UnSubscribeForClickEvent(ClickedPhoto, PointName.PhotoButton);

            _context.SetParticlesEnabled(PointName.PhotoButton, false);
            DialogueMediator.HideTooltip();
            PhotoMediator.PhotoPanelOpened-=OnPhotoOpened;
        }

        private void OnPhotoOpened()
        {
            // Unhooked first so a second opening of the panel does not show the tooltip again.
            PhotoMediator.PhotoPanelOpened-=OnPhotoOpened;
                       DialogueMediator.ShowTooltip(TMessagesDb.GetMessageData(TutorialMessage.FirstPhoto).MessageText);
            _context.SubscribeForClickEvent(ClickedPhoto, PointName.PhotoButton);
            _context.SetParticlesEnabled(PointName.PhotoButton,true);
        }

        public void Stop()
        {
            PhotoMediator.PhotoPanelOpened-=OnPhotoOpened;
            DialogueMediator.HideTooltip();

           _context.UnSubscribeForClickEvent(ClickedPhoto, PointName.PhotoButton);
            _context.SetParticlesEnabled(PointName.PhotoButton, false);
        }
    }
}
