/*
 * Lights particles on the dialog-continue point and listens for its click. The first click turns
 * the particles off. Stop turns them off and also removes the click handler.
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFirstDialog : IStrategy
    {
        private IStrategyContext _ctx;

        public void Run(IStrategyContext context)
        {
            _ctx = context;
            _ctx.SetParticlesEnabled(PointName.DialogContinuePc,true);
            _ctx.SubscribeForClickEvent(OnDialogContinueClick,PointName.DialogContinuePc);
        }

        public void Stop()
        {
            _ctx.SetParticlesEnabled(PointName.DialogContinuePc,false);
            _ctx.UnSubscribeForClickEvent(OnDialogContinueClick,PointName.DialogContinuePc);
        }

        private void OnDialogContinueClick()
        {
            _ctx.SetParticlesEnabled(PointName.DialogContinuePc,false);
        }
    }
}
