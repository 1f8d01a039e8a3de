/*
 * Shop slot definition that adds the tool type it offers to the shared base slot fields.
 */
using DRARITEC.Patrol.Collectables;

namespace DRARITEC.Patrol.Data.Definition
{
    [global::System.Serializable]
    public class ToolShopSlotDefinition : BaseShopSlotDefinition
    {
        [UnityEngine.SerializeField] private ToolType _toolType;
        #region Properties
        public ToolType ToolType { get { return _toolType; } }
        #endregion
    }
}
