/*
 * Editor-created asset listing showcase definitions, each made of an ID plus ware ID and quantity
 * pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace DRARITEC.Patrol.Data.Definition
{
    [CreateAssetMenu(menuName = "DB/Showcase")]
    public class ShowcaseDB : ScriptableObject
    {
        #region Memeber variables
        [SerializeField] private ShowcaseDefinition[] _showcases;
        #endregion

        #region Properties
        public ShowcaseDefinition[] Showcases { get { return _showcases; } }
        #endregion
    }

    [global::System.Serializable]
    public class ShowcaseDefinition
    {
        #region Member variables
        public string ID;
        [SerializeField] private ShowcaseWareDefinition[] _wares;
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new dictionary on every read, mapping ware ID to quantity; duplicate ware IDs
        /// make ToDictionary throw an ArgumentException.
        /// </summary>
        public Dictionary<string, int> Wares { get { return _wares.ToDictionary(ware => ware.ID, ware => ware.Quantity); } }
        #endregion
    }

    [global::System.Serializable]
    public class ShowcaseWareDefinition
    {
        #region Member variables
        public string ID;
        public int Quantity;
        #endregion
    }
}
