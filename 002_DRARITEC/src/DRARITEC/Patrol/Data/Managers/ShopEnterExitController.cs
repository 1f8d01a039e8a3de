/*
 * Switches the player between the main world view and the shop view behind a full-scene fade. Each
 * Run call stores the cameras and shows the fade. It then subscribes a continuation that does the
 * switch once FadeComplete fires, unsubscribes itself, and hides the fade. Entering locks
 * character movement, can move the character to the spawn point named "MainShopTeleport", points
 * 3D input at the shop camera, and disables the main camera. Exiting reverses these changes and
 * unlocks movement.
 */
namespace DRARITEC.Patrol.Data.Managers
{
    using Data.Models;
    using InputCasting;
    using Interactivity.Character;
    using global::System.Linq;
    using UI;
    using UnityEngine;

    public class ShopEnterExitController
    {
        private const string MainShopTeleportName = "MainShopTeleport";

        private FaderMediator _faderMediator;
        private Input3dCaster _input3DCaster;
        private CharacterControl _characterControl;
        /// <summary>
        /// Supplies the spawn points searched by name when entering near the shop.
        /// </summary>
        private PlayerSpawnModel _playerSpawnModel;

        private Camera _mainCamera;
        private Camera _shopCamera;
        private bool _spawnNearShop;

        public ShopEnterExitController(
            FaderMediator faderMediator,
            Input3dCaster input3DCaster,
            CharacterControl characterControl,
            PlayerSpawnModel playerSpawnModel)
        {
            _faderMediator = faderMediator;
            _input3DCaster = input3DCaster;
            _characterControl = characterControl;
            _playerSpawnModel = playerSpawnModel;
        }

        public void RunEnterSequence(
            Camera mainCamera,
            Camera shopCamera,
            bool spawnNearShop)
        {
            _mainCamera = mainCamera;
            _shopCamera = shopCamera;
            // Movement is locked before the fade starts and is unlocked only at the end of the
            // exit sequence.
            _characterControl.CanMove = false;
            _spawnNearShop = spawnNearShop;
            // The camera swap waits for FadeComplete so that it happens while the screen is
            // covered.
            _faderMediator.FadeComplete += ContinueEnterSequence;
            _faderMediator.ShowFade(FadeType.Scene);
        }

        private void ContinueEnterSequence()
        {
            if (_spawnNearShop)
            {
                var spawnPoint = _playerSpawnModel
                    .PlayerSpawnPoints
                    .FirstOrDefault(x => x.SpawnPointName == MainShopTeleportName);
                // If no spawn point has that name, the character stays where it is and entering
                // goes on as normal.
                if (spawnPoint != null)
                {
                    _characterControl.CharWorldPosition = spawnPoint.transform.position;
                }
            }

            // Unsubscribing here makes the continuation run only once per enter sequence.
            _faderMediator.FadeComplete -= ContinueEnterSequence;
            // Limits 3D input casting to the UI3D layer mask through the shop camera.
            _input3DCaster.SetCamera(_shopCamera, Layers.UI3D.Mask);
            _shopCamera.gameObject.SetActive(true);
            _mainCamera.enabled = false;
            _faderMediator.HideFade();
        }

        /// <summary>
        /// Unlike the enter sequence, this subscribes only after ShowFade has been called.
        /// </summary>
        public void RunExitSequence(Camera mainCamera, Camera shopCamera)
        {
            _mainCamera = mainCamera;
            _shopCamera = shopCamera;
            _faderMediator.ShowFade(FadeType.Scene);
            _faderMediator.FadeComplete += ContinueExitSequence;
        }

        private void ContinueExitSequence()
        {
            _faderMediator.FadeComplete -= ContinueExitSequence;
            // Puts the input caster back on its default camera before the shop camera is turned
            // off.
            _input3DCaster.ResetCamera();
            _shopCamera.gameObject.SetActive(false);
            _mainCamera.enabled = true;
            _characterControl.CanMove = true;
            _faderMediator.HideFade();
        }
    }
}
