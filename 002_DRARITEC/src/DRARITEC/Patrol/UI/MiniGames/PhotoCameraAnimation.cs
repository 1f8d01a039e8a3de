/*
 * Resets the camera transform, fades the flash sprite in and back out, and 0.2 s after the flash
 * starts turns the camera to -20° and moves it to (-2, -2) over 3 seconds.
 */
using DG.Tweening;

using UnityEngine;

namespace DRARITEC.Patrol.UI.MiniGames
{
	public class PhotoCameraAnimation : MonoBehaviour
	{
		[SerializeField]
		private TweenAlpha _flash;

		public void ResetPosition()
		{
			transform.position = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
		}

		public void ActivatePhotoFlash()
		{
			_flash.gameObject.SetActive(true);
			_flash.PlayForward();
			_flash.AddOnFinished(_flash.PlayReverse);
			// Invoke looks the method up by name, so renaming MoveOutPhotoSlider stops this
			// delayed call without a compile error.
			Invoke("MoveOutPhotoSlider", 0.2f);
		}
		
		public void DeactivatePhotoFlash()
		{
			_flash.gameObject.SetActive(false);
		}

		private void MoveOutPhotoSlider()
		{
			transform.DORotate(new Vector3(0, 0, -20), 3, RotateMode.Fast);
			transform.DOMove(new Vector3(-2, -2), 3, false);
		}
	}
}
