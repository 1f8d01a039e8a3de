/*
 * Blocks the interface while a video plays by activating a locker object on the camera's
 * VideoStarted event and deactivating it on VideoFinished. The handlers are attached in Start and
 * removed in OnDestroy, so VideoCamera must be injected before Start runs.
 */
using DRARITEC.Patrol.Video;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class LockInterfaceView : SceneObject
	{
		[Dependency] public VideoCamera VideoCamera { get; set; }

		[SerializeField] private GameObject _interfaceLocker;

		public void Start()
		{
            VideoCamera.VideoStarted += OnVideoStarted;
            VideoCamera.VideoFinished += OnVideoFinished;
		}

        public void OnDestroy()
        {
            VideoCamera.VideoStarted -= OnVideoStarted;
            VideoCamera.VideoFinished -= OnVideoFinished;
        }

		private void OnVideoStarted()
		{
            _interfaceLocker.SetActive(true);
        }

        private void OnVideoFinished()
        {
            _interfaceLocker.SetActive(false);
        }
	}
}
