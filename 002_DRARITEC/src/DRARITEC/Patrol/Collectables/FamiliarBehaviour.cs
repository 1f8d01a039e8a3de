/*
 * Familiar collectible; it uses CollectibleBehaviour unchanged.
 */
using UnityEngine;
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI.SceneObjectBinding;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.Collectables
{
    public class FamiliarBehaviour : CollectibleBehaviour
    {
        
    }
}
