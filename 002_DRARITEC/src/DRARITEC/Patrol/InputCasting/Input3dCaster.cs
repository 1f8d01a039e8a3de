/*
 * Casts each single tap reported by the input mediator as a 3D ray from a camera and passes a hit
 * to the ITapProcessor on the hit collider. OnInjected subscribes to taps and to teleport
 * completion, then selects the injected camera and the click-event layer. SetCamera can replace
 * both until the next completed teleport, which restores those defaults. OnDispose removes both
 * subscriptions.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UserInput.TouchProcessor;

using UnityDI;

using UnityEngine;

using Teleport = DRARITEC.Patrol.QuestScenarios.Actions.Teleport;

namespace DRARITEC.Patrol.InputCasting {
    public class Input3dCaster : IDependent {
        private Camera _gameCamera;
        private int _layerMask;

        [Dependency]
        public Assets.Scripts.UI.InputPanel.GameInputMediator GameInputMediator { get; set; }

        [Dependency]
        public Camera Camera { get; set; }

        [Dependency]
        public ISceneManager SceneManager { get; set; }

        public void OnInjected() {
            GameInputMediator.OnSingleTap += OnTap;
            SceneManager.OnTeleportComplete += OnAnySceneLoaded;
            ResetCamera();
        }

        public void OnDispose() {
            GameInputMediator.OnSingleTap -= OnTap;
            SceneManager.OnTeleportComplete -= OnAnySceneLoaded;
        }

        public void SetCamera(Camera camera, int layerMask) {
            _gameCamera = camera;
            _layerMask = layerMask;
        }

        public void ResetCamera() {
            _gameCamera = Camera;
            _layerMask = Layers.ClickEvent.Mask;
        }

        private void OnTap(Vector2 normPos) {
            // If SetCamera was given null, fall back to the injected camera.
            if (_gameCamera == null) {
                _gameCamera = Camera;
            }

            if (_gameCamera == null) {
                return;
            }

            // normPos is a viewport point, so (0.5, 0.5) aims at the centre of the screen.
            Ray ray = _gameCamera.ViewportPointToRay(normPos);

            RaycastHit hitInfo;
            // Only the first collider on _layerMask within 200 units counts.
            if (!Physics.Raycast(ray, out hitInfo, 200, _layerMask)) {
                return;
            }

            // GetComponent searches only the hit collider's own GameObject, not its parents.
            var tapProcessor = hitInfo.collider.GetComponent<ITapProcessor>();
            if (tapProcessor != null) {
                tapProcessor.ProcessTap(TapType.Tap);
            }
        }

        private void OnAnySceneLoaded(Teleport teleport) {
            ResetCamera();
        }
    }
}
