/*
 * Returns the icon resource name from the item's Inventoriable component, or an empty string when
 * the item has none.
 */
using DRARITEC.Patrol.Items;

namespace DRARITEC.Patrol.Items
{
    public static class ItemExtensions
    {
        public static string GetTextureName(this Item item)
        {
            var inventoriable = item.GetComponent<Inventoriable>();

            if (inventoriable != null)
            {
                return inventoriable.TextureName;
            }

            return string.Empty;
        }
    }
}
