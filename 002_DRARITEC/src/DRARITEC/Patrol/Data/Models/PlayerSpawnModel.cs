using System.Collections.Generic;

namespace DRARITEC.Patrol.Data.Models
{
    /// <summary>
    /// Spawn points of the loaded scene and the one the player is to arrive at. The points add and
    /// remove themselves.
    /// </summary>
    public class PlayerSpawnModel
    {
        public PlayerSpawnModel()
        {
            PlayerSpawnPoints = new List<PlayerSpawnPoint>();
            TeleportTo = "StartPoint";
        }

        public List<PlayerSpawnPoint> PlayerSpawnPoints { get; private set; }

        /// <summary>
        /// The scene's start point, set by the last start point injected.
        /// </summary>
        public PlayerSpawnPoint MainPoint { get; set; }

        /// <summary>
        /// Name of the spawn point for the next scene; "StartPoint" selects the scene's start point.
        /// </summary>
        public string TeleportTo { get; set; }
    }
}
