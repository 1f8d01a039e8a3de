/*
 * Highlights the magic menu. A menu click moves the highlight and subscription to the rain magic
 * item. A click on that item, or Stop, clears them through CompleteHS.
 */
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSMagic : IStrategy
    {


        private IStrategyContext _context;


        public void Run(IStrategyContext context)
        {
            _context = context;


            _context.SetParticlesEnabled(PointName.MagicMenu, true);
            _context.SubscribeForClickEvent(OnClickedMagicMenu,PointName.MagicMenu);
            
           
        }

        public void Stop()
        {
            _context.SetParticlesEnabled(PointName.MagicMenu, false);
            _context.UnSubscribeForClickEvent(OnClickedMagicMenu, PointName.MagicMenu);
            CompleteHS();
        }

        private void OnClickedMagicMenu()
        {
            // The menu handler is removed before the item handler is added, so further menu clicks
            // do not reset the step.
            _context.UnSubscribeForClickEvent(OnClickedMagicMenu,PointName.MagicMenu);
            _context.SubscribeForClickEvent(OnClickedRain,PointName.MagicRainItem);
            _context.SetParticlesEnabled(PointName.MagicMenu,false);
            _context.SetParticlesEnabled(PointName.MagicRainItem,true);

        }

        private void OnClickedRain()
        {
            // Completion leaves the menu cleared, because OnClickedMagicMenu already turned it
            // off.
            CompleteHS();
        }

        /// <summary>
        /// Turns off the rain item particles and its click subscription; Stop also clears the
        /// menu particles and subscription.
        /// </summary>
        private void CompleteHS()
        {
            _context.SetParticlesEnabled(PointName.MagicRainItem,false);
            _context.UnSubscribeForClickEvent(OnClickedRain,PointName.MagicRainItem);
        }
    }
}
