/*
 * Lists three spell kinds, numbered 0 to 2 in declared order.
 */
namespace DRARITEC.Patrol.Magic
{
    public enum SpellType
    {
        NatureChange,
        FamiliarShow,
        TimeChange
    }
}
