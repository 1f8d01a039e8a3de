using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Helpers;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Текстовая база предметов
    /// </summary>
    [Serializable]
    public class ItemDB : IDependent
    {
        /// <summary>
        /// Линк к конфигу json
        /// </summary>
        [Dependency]
        public ItemsDBTextLink ItemsDBTextLink { get; set; }

        /// <summary>
        /// Сами предметы
        /// </summary>
        public List<Item> Items = new List<Item>();

        /// <summary>
        /// Получить предмет по индентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <returns></returns>
        public Item GetById(string id)
        {
            // Ids are compared exactly, and the first match wins if ids repeat.
            var tempItem = Items.FirstOrDefault(x => x.Id == id);
            
            // A missing id returns a new Item with an empty Id and no components instead of null.
            // Callers tell it apart by its Id.
            if (tempItem == null)
            {
                Debug.LogError("Can't find item with ID=" + id);
                var emptyItem = new Item();
                emptyItem.Id = string.Empty;
                return emptyItem;
            }

            return tempItem;
        }

        /// <summary>
        /// Загрузить базу данных из json
        /// </summary>
        private void LoadData()
        {
            // Without an injected link the current Items list is kept unchanged.
            if (ItemsDBTextLink == null)
            {
                return;
            }

            Items = JsonUtils.GetObjectFromJson<List<Item>>(ItemsDBTextLink.JsonFile.text);

            // If the JSON parses to null, the list is replaced with an empty one so Items is never
            // left null.
            if (Items == null)
            {
                Debug.LogError("DB is empty");
                Items = new List<Item>();
                SaveData();
            }
        }

        /// <summary>
        /// Сохранить данные в json
        /// </summary>
        public void SaveData()
        {              
            
        }       

        /// <summary>
        /// Loading happens on injection, so Items is empty until the dependency is set.
        /// </summary>
        public void OnInjected()
        {
            LoadData();
        }
    }
}
