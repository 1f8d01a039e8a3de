using System;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;

namespace DRARITEC.Patrol.InteractiveObject
{
    /// <summary>
    /// Компонент-телепорт, который переносит на заданную сцену
    /// </summary>
    public class PlayerTeleporter : SceneObject
    {
        /// <summary>
        /// В какую сцену телепортирует игрока
        /// </summary>
        public Teleport TeleportToScene;

        /// <summary>
        /// На какой позиции спавнить игрока (по имени пойнта)
        /// </summary>
        public string TeleportToSpawn;

        /// <summary>
        /// Дистанция для подлета игрока для вывода Алерта (окна)
        /// </summary>
        public float ReactionDistance;        

        /// <summary>
        /// Сцена менеджер
        /// </summary>
        [Dependency]
        public ISceneManager SceneManager { get; private set; }

        /// <summary>
        /// Спавн менеджер
        /// </summary>
        [Dependency]
        public PlayerSpawnModel PlayerSpawnModel { get; private set; }

        [Dependency]
        public CharacterControl CharacterControl { get; private set; }

        [Dependency]
        public AllertHelper AllertHelper { get; private set; }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; private set; }

        /// <summary>
        /// Teleports are registered only while enabled, so disabled teleports drop out of the
        /// manager.
        /// </summary>
        private void OnEnable()
        {
            InteractiveObjectsManager.RegisterTeleport( this );
        }

        private void OnDisable()
        {
            InteractiveObjectsManager.UnregisterTeleporter( this );
        }

        /// <summary>
        /// The unregister call runs both on disable and on destroy.
        /// </summary>
        private void OnDestroy()
        {
            InteractiveObjectsManager.UnregisterTeleporter( this );
        }

        /// <summary>
        /// Метод телепортирует игрока, если окно Алерта было подтверждено
        /// </summary>
        public void TeleportPlayer()
        {
            // Окно подтверждено, больше не нужно ничего отсылать на Closed, когда игрок отходит от телепорта
            OnCancelWarning();
            // OnCancelWarning runs first so the close handler is removed and movement is switched
            // back before the scene load starts.
            SceneManager.LoadScene(TeleportToScene, TeleportToSpawn);
        }

        /// <summary>
        /// This handles a closed alert without a trip. The unsubscribe makes it run once per shown
        /// alert, and SwitchMoveMode(false) undoes the switch made when the alert opened.
        /// </summary>
        private void OnCancelWarning()
        {
            AllertHelper.AllertClosed -= OnCancelWarning;
            CharacterControl.SwitchMoveMode( false );
        }

        /// <summary>
        /// Normal means no alert is pending. Teleporting means the alert was shown and the player
        /// has not yet left the range.
        /// </summary>
        private TeleportState State = TeleportState.Normal;

        private void Update()
        {
            // The alert opens only on the Normal to Teleporting transition, not every frame in
            // range. The check is strict: at exactly ReactionDistance neither branch runs and the
            // state stays as it is.
            if (Vector3.Distance(transform.position,CharacterControl.CharWorldPosition) < ReactionDistance && State == TeleportState.Normal)
            {
                // Модим стейт, чтобы окно не вывелось еще и когда мы уже в нем, но еще не отошли
                State = TeleportState.Teleporting;

                // Вешаем подписку на закрытие, чтобы в случае закрытия окна, обратно включить управление игроком
                AllertHelper.AllertClosed += OnCancelWarning;
                // Movement is switched while the alert is open. The switch is reversed on confirm
                // or on close.
                CharacterControl.SwitchMoveMode(true);

                // A Teleport value not listed below leaves an empty scene name in the alert.
                var sceneName = String.Empty;
                switch (TeleportToScene)
                {
                    case Teleport.TELEPORT_CITY:
                        // These keys equal LocalizedText.City, Park and Forest, so a key rename
                        // must change both places.
                        sceneName = Localization.Get( "SCRIPTABLE_TEXTDB_TEXT_CITY" );
                        break;
                    case Teleport.TELEPORT_PARK:
                        sceneName = Localization.Get( "SCRIPTABLE_TEXTDB_TEXT_PARK" );
                        break;
                    case Teleport.TELEPORT_FOREST:                        
                        sceneName = Localization.Get( "SCRIPTABLE_TEXTDB_TEXT_FOREST" );
                        break;
                }

                AllertHelper.ShowTeleportAllert(sceneName, TeleportPlayer);                
            }
            else if (Vector3.Distance(transform.position, CharacterControl.CharWorldPosition) > ReactionDistance && State == TeleportState.Teleporting)
            {
                // The state resets only after the player moves beyond the range, so walking back
                // in shows the alert again.
                State = TeleportState.Normal;
            }
        }
    }
}
