using DRARITEC.Patrol.Items;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Кастомные методы расширения для предмета
    /// </summary>
    public static class ItemExtentions
    {
        /// <summary>
        /// Получить звезды с растения или питомца
        /// </summary>
        public static int GetStarsIfExists(this Item item)
        {
            // Familiar stars are checked before plant stars. An item with both components reports
            // the familiar value.
            var familiarComponent = item.GetComponent<FamiliarComponent>();
            if (familiarComponent != null)
            {
                return familiarComponent.Star;
            }

            var plantComponent = item.GetComponent<PlantComponent>();

            if (plantComponent != null)
            {
                return plantComponent.Star;
            }
            
            // Items with neither component report zero stars.
            return 0;
        }
    }
}
