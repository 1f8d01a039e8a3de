using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.System;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
    /// <summary>
    /// The player's chosen heroine, last location and tutorial flags, kept in the saved game state.
    /// </summary>
    public class PlayerModel
    {
        public event Action OnCharacterChange = () => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        private GameState GameState
        {
            get { return SaveController.GameState; }
        }

        /// <summary>
        /// Every assignment raises OnCharacterChange, also when the same heroine is picked again
        /// with other clothes.
        /// </summary>
        public CharacterType Character
        {
            get { return GameState.Character; }
            set
            {
                GameState.Character = value;
                OnCharacterChange();
            }
        }

        public Teleport LastVisitedTeleportName
        {
            get { return GameState.LastVisitedTeleportName; }
            set { GameState.LastVisitedTeleportName = value; }
        }

        public bool FirstScenarioGiven
        {
            get { return GameState.FirstScenarioGiven; }
            set { GameState.FirstScenarioGiven = value; }
        }

        public bool IsTutorialEnabled
        {
            get { return GameState.IsTutorialEnabled; }
            set { GameState.IsTutorialEnabled = value; }
        }

        public GameObject GetCharacterPrefab(CharacterType character, CharacterPlace place)
        {
            return PrefabsProvider.GetGOForCharacter(character, place);
        }

        /// <summary>
        /// The map location (city, park or forest) the last visited teleport belongs to; the attic
        /// gives its own unlock. The bus stop lies in the forest, the other city scenes in the city.
        /// </summary>
        public UnlockID GetMapUnlockByLastVisitedTeleportName()
        {
            switch (LastVisitedTeleportName)
            {
                case Teleport.TELEPORT_ATTIC:
                    return UnlockID.UL_Attic;
                case Teleport.TELEPORT_PARK:
                    return UnlockID.UL_City_ParkGate;
                case Teleport.TELEPORT_FOREST:
                case Teleport.TELEPORT_BUSSTOP:
                    return UnlockID.UL_Forest;
                default:
                    return UnlockID.UL_City;
            }
        }
    }
}
