/*
 * Represents an item as an id plus a list of component objects, with at most one component of each
 * type when added through AddComponent. Matching uses `is`, so asking for a base type also finds
 * an instance of a subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Класс предмета
    /// </summary>
    [Serializable]
    public class Item
    {
        /// <summary>
        /// Индентификатор предмета
        /// </summary>
        public string Id;

        /// <summary>
        /// Компоненты предмета
        /// </summary>
        public List<ItemComponent> Components = new List<ItemComponent>();

        public T AddComponent<T>() where T : ItemComponent, new()
        {
            // A second component of the same type is refused: the error is logged and null
            // returned, so callers must check the result for null.
            if (!Components.Any(x => x is T))
            {
                var component = new T();
                Components.Add(component);
                return component;
            }

            Debug.LogError(typeof(T).Name + " already added");
            return null;
        }

        public void RemoveComponent<T>() where T : ItemComponent
        {
            if (Components.Any(x => x is T))
            {
                Components.Remove(Components.FirstOrDefault(x => x is T));
            }
        }

        public T GetComponent<T>() where T : ItemComponent
        {
            return Components.FirstOrDefault(x => x is T) as T;
        }
    }
}
