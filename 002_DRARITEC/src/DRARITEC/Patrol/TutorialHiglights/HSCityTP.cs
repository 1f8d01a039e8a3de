/*
 * Two-step highlight for teleporting to a city. The HUD map button glows and waits for a click,
 * then the glow and the listener move to the city teleport button on the map, and clicking that
 * clears the last highlight. Stop clears both steps, so it can be called at either point.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSCityTP : IStrategy
    {
        [Dependency] public TextDB TextDB { get; set; }
        [Dependency] public DialogueMediator DialogueMediator { get; set; }

        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            _context.SetParticlesEnabled(PointName.HudMapButton, true);
            _context.SubscribeForClickEvent(ClickedMapInHud, PointName.HudMapButton);
        }

        public void Stop()
        {
            _context.SetParticlesEnabled(PointName.HudMapButton, false);
            _context.UnSubscribeForClickEvent(ClickedMapInHud, PointName.HudMapButton);
            _context.SetParticlesEnabled(PointName.MapCityTpButton, false);
            _context.UnSubscribeForClickEvent(ClickedCityInMap, PointName.MapCityTpButton);
        }

        private void ClickedMapInHud()
        {
            // Each step turns off its own glow and listener before arming the next, so only one
            // button is highlighted at a time.
            _context.SetParticlesEnabled(PointName.HudMapButton, false);
            _context.UnSubscribeForClickEvent(ClickedMapInHud, PointName.HudMapButton);
            _context.SetParticlesEnabled(PointName.MapCityTpButton, true);
            _context.SubscribeForClickEvent(ClickedCityInMap, PointName.MapCityTpButton);
        }

        private void ClickedCityInMap()
        {
            _context.SetParticlesEnabled(PointName.MapCityTpButton, false);
            _context.UnSubscribeForClickEvent(ClickedCityInMap, PointName.MapCityTpButton);
        }
    }
}
