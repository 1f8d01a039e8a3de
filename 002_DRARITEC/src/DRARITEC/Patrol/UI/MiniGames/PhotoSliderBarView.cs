/*
 * Runs the photo slider bar. InitPhotoCamera sizes three nested, weighted areas, resets the camera
 * animation and starts a coroutine that swings the slider back and forth along a curve. ShowCard,
 * for a familiar, sets the catch flag, which ends that coroutine, then shows the card and fires
 * the flash. CalculateRangeTap converts the slider value to pixels and sorts it into red, yellow
 * or green using the area widths. Button clicks are passed on as OnCameraClick and
 * OnCloseButtonClick.
 */
using System;
using System.Collections;

using DRARITEC.Patrol.Collectables;
using DRARITEC.Unity.Extensions;

using NGUI.AtlasGenerator;

using UnityEngine;

namespace DRARITEC.Patrol.UI.MiniGames
{
	public class PhotoSliderBarView : MonoBehaviour
	{
		[SerializeField]
		private UISprite _greenArea;

		[SerializeField]
		private UISprite _yellowArea;

		[SerializeField]
		private UISprite _redArea;

		[SerializeField]
		private UISlider _photoSliderBar;

		[SerializeField]
		private UITexture _sliderThumb;

		/// <summary>
		/// Pixel width of the slider background, set in CalculateArea; it stays 0 until
		/// InitPhotoCamera runs, which leaves CalculateRangeTap with no width to measure against.
		/// </summary>
		private int _barWidth;

		private Action _onCameraClick = () => { };

		private Action _onCloseButtonClick = () => { };

		[SerializeField]
		public Card _card;

		[SerializeField]
		private PhotoCameraAnimation _photoCameraAnimation;

		/// <summary>
		/// The slider coroutine runs only while this is false; ShowCard sets it to true.
		/// </summary>
		private bool _isCatch;

		[SerializeField]
		private Collider _closeButtonCollider;

		[SerializeField]
		private Collider _fadeButtonCollider;

		[SerializeField]
		private GameObject _tutorialFade;

		[SerializeField]
		private UIButton _takePhotoButton;

		[SerializeField]
		private UIButton _closeButton;

		[SerializeField]
		private UIButton _faderButton;

		public event Action OnCameraClick
		{
			add { _onCameraClick += value; }
			remove { _onCameraClick -= value; }
		}

		public event Action OnCloseButtonClick
		{
			add { _onCloseButtonClick += value; }
			remove { _onCloseButtonClick -= value; }
		}

		public void Start()
		{
			_takePhotoButton.onClick.Add(new EventDelegate(() => { _onCameraClick(); }));
			_closeButton.onClick.Add(new EventDelegate(() => { _onCloseButtonClick(); }));
			// The fader and the close button raise the same close event.
			_faderButton.onClick.Add(new EventDelegate(() => { _onCloseButtonClick(); }));
		}

		public void InitPhotoCamera(Texture familiarTexture, int red, int yellow, int green, AnimationCurve sliderCurve)
		{
			_sliderThumb.mainTexture = familiarTexture;
			_photoCameraAnimation.ResetPosition();
			_isCatch = false;
			_photoCameraAnimation.DeactivatePhotoFlash();
			_photoSliderBar.value = 0;
			CalculateArea(red, yellow, green);
			// _isCatch is cleared above before this starts; if it were still true, the loop would
			// end at once.
			StartCoroutine(UpdatePhotoScrollBar(sliderCurve));
		}

		public void SetTutorialSettings(bool tutorialIsPassed)
		{
			// Until the tutorial is passed, the close and fade colliders are off so the panel
			// can't be dismissed, and the tutorial overlay is shown.
			_closeButtonCollider.enabled = tutorialIsPassed;
			_fadeButtonCollider.enabled = tutorialIsPassed;
			_tutorialFade.SetActive(!tutorialIsPassed);
		}

		public IEnumerator UpdatePhotoScrollBar(AnimationCurve animationCurve)
		{
			float timer = 0;
			bool directRight = true;
			while (_isCatch == false)
			{
				// The timer goes back and forth: it rises until it reaches the curve's Duration(),
				// then falls until it reaches 0, and then rises again. With a duration of 2, the
				// slider follows the curve from 0 to 2 and back.
				if (timer >= animationCurve.Duration())
				{
					directRight = false;
				}
				if (timer <= 0 && !directRight)
				{
					directRight = true;
				}

				if (directRight)
					timer += Time.deltaTime;
				else
					timer -= Time.deltaTime;
				_photoSliderBar.value = animationCurve.Evaluate(timer);

				// Yields once per frame, so the slider moves by one frame's deltaTime each step.
				yield return 0;
			}
		}

		public void ShowCard(AtlasList atlasList, string familiarName, string familiarPicture, CollectableType type,
			int stars)
		{
			// Other collectable types leave the slider running.
			if (type != CollectableType.Familiar) return;
			_isCatch = true;
			_card.ShowCard(atlasList, familiarName, familiarPicture, type, stars);
			_sliderThumb.mainTexture = null;
			_photoCameraAnimation.ActivatePhotoFlash();
		}

		public PhotoProgressResult CalculateRangeTap()
		{
			float progressBarCurrentPosition = _photoSliderBar.value * _barWidth;
			// The areas are centered and nested, so the band outside the yellow width is red and
			// the band outside the green width is yellow. Example: bar 300, yellow 200, green 100:
			// red is ≤ 50 or ≥ 250, yellow is ≤ 100 or ≥ 200, and a slider value of 0.5 gives 150,
			// which is green.
			int redArea = _barWidth / 2 - _yellowArea.width / 2;
			if (progressBarCurrentPosition <= redArea || progressBarCurrentPosition >= _barWidth - redArea)
			{
				return PhotoProgressResult.Red;
			}
			int yellowArea = _barWidth / 2 - _greenArea.width / 2;
			if (progressBarCurrentPosition <= yellowArea || progressBarCurrentPosition >= _barWidth - yellowArea)
			{
				return PhotoProgressResult.Yellow;
			}
			return PhotoProgressResult.Green;
		}

		private void CalculateArea(int redPart, int yellowPart, int greenPart)
		{
			int value = greenPart + yellowPart + redPart;
			_barWidth = _photoSliderBar.backgroundWidget.width;
			// Integer division drops remainders. With weights 1, 1, 1 and a 310-pixel bar, the
			// step is 103, and the green, yellow and red widths are 103, 206 and 309. Weights that
			// sum to zero throw DivideByZeroException.
			int oneStepWidth = _barWidth / value;

			_greenArea.width = oneStepWidth * greenPart;
			// Each wider area includes the narrower ones, so yellow covers green and red covers
			// both.
			_yellowArea.width = oneStepWidth * yellowPart + oneStepWidth * greenPart;
			_redArea.width = oneStepWidth * redPart + oneStepWidth * yellowPart + oneStepWidth * greenPart;
			_greenArea.transform.SetLocalX(_greenArea.width / 2f);
			_yellowArea.transform.SetLocalX(_yellowArea.width / 2f);
			_redArea.transform.SetLocalX(_redArea.width / 2f);
		}
	}
}
