/*
 * Mutable inventory key made of a name, a star count and an InventoryType.
 */
using System;

namespace DRARITEC.Patrol.Data.State
{
    public interface IInventoryId
    {
        string Name { get; set; }
        int Stars { get; set; }

        InventoryType Type { get; set; }
    }
}
