/*
 * Six encyclopedia bookmark tabs, numbered 0 to 5 in declared order.
 */
namespace DRARITEC.Patrol.UI
{
    public enum EncyclopediaBookmarkID
    {
        Familiars,
        Plants,
        Frames,
        Vases,
        Unlocks,
        LocationUpgrades,
    }
}
