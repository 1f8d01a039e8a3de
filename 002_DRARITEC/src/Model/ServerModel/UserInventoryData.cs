/*
 * Inventory capacity with key and value lists, sent for one user.
 */
using System.Collections.Generic;

namespace Model.ServerModel
{
    public class UserInventoryData : UserData
    {
        public int Capacity;
        public List<string> InventortyKeys;
        public List<int> InventoryValues;
    }
}
