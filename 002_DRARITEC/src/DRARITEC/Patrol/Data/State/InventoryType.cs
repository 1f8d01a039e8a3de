/*
 * Inventory entry kinds, from plain items and textures to familiars, plants and fairy items.
 */
namespace DRARITEC.Patrol.Data.State
{
    public enum InventoryType
    {
        Item,
        Texture,
        Familiar,
        Plant,
        FairyItem
    }
}
