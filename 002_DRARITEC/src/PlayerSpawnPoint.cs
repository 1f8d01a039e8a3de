using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

/// <summary>
/// Представляет точку спавна игрока
/// </summary>
public class PlayerSpawnPoint : SceneObject, IDependent {
   
    /// <summary>
    /// Если включена, то пойнт работает в режиме стартового пойнта (первый вход в сцену)
    /// </summary>
    public bool StartPoint;

    /// <summary>
    /// Имя пойнта, по которому можно будет телепортироваться в сцену
    /// </summary>
    public string SpawnPointName;

    /// <summary>
    /// CharacterControl receives the spawned PlayerAgent on injection and releases it again on
    /// destroy.
    /// </summary>
    [Dependency]
    public CharacterControl CharacterControl { private get; set; }

    [Dependency]
    public PrefabsProvider PrefabsProvider { private get; set; }
    
    [Dependency]
    public PlayerModel PlayerModel { private get; set; }

    [Dependency]
    public PlayerSpawnModel PlayerSpawnModel { get; private set; }

    [Dependency]
    public CameraManager CameraManager { get; private set; }

    private PlayerAgent _playerAgent;

    /// <summary>
    /// This mirrors OnInjected. It releases the agent and drops this point from the model's list so
    /// that list never keeps destroyed points.
    /// </summary>
    private void OnDestroy()
    {
        
        CharacterControl.Unregister( _playerAgent ); 
        PlayerSpawnModel.PlayerSpawnPoints.Remove(this);     
    }

    /// <summary>
    /// При сцен инжекте спавним персонажа в указанной точке
    /// </summary>
    public void OnInjected()
    {        
        // Every point adds itself to the list, including points that do not spawn, so the model
        // knows all points in the scene.
        PlayerSpawnModel.PlayerSpawnPoints.Add(this);

        // The literal "StartPoint" selects any point flagged StartPoint. Any other target must
        // equal SpawnPointName exactly. If several points match, each one spawns its own
        // character.
        if ((StartPoint && PlayerSpawnModel.TeleportTo == "StartPoint") || (PlayerSpawnModel.TeleportTo == SpawnPointName))
        {
            // The prefab comes from the player's chosen character in its in-game variant and takes
            // this point's position and rotation.
            var go = Instantiate(PlayerModel.GetCharacterPrefab(PlayerModel.Character, CharacterPlace.Game), 
                transform.position, transform.rotation) as GameObject;
            _playerAgent = go.GetComponent<PlayerAgent>();
            CharacterControl.Register(_playerAgent);
            Instantiate(PrefabsProvider.ShadowProjectorPrefab.Value);   
            // The camera is placed only after the character exists at this point.
            CameraManager.SetStartPosition(gameObject);
        }
        
        // MainPoint is set for every start point, whether or not this point spawned the character.
        if (StartPoint)
        {
            PlayerSpawnModel.MainPoint = this;
        }                
    }
}
