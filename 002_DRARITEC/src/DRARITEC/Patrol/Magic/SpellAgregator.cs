/*
 * Bundles a spell's saved state with its action and recharge times.
 */
using DRARITEC.Patrol.Data.State;

namespace DRARITEC.Patrol.Magic
{
    public class SpellAgregator
    {
        public SpellActive SpellState;
        public int MagicEffectValue;
        public int CoolDownValue;
    }
}
