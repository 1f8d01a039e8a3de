using System;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Ссылка на текстовую базу данных
    /// </summary>
    [CreateAssetMenu(menuName = "JsonItems/Item"), Serializable]
    public class ItemsDBTextLink : ScriptableObject
    {       
        /// <summary>
        /// Json база данных
        /// </summary>
        public TextAsset JsonFile;
    }
}
