/*
 * Plays one of seven alpha tweens as a fade screen: forward to show it, reverse to hide it. Show
 * sets the active tween, and Hide reverses that same tween. A shared finish callback uses
 * _isActive to tell a finished hide from a finished show. It deactivates the tween after a hide
 * and raises TweenComplete in both cases.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class FaderView : MonoBehaviour
	{
		[SerializeField]
		private GameObject _background;
		[SerializeField]
		private TweenAlpha _companyLogo;
		[SerializeField]
		private TweenAlpha _gameLogo;
		[SerializeField]
		private TweenAlpha _alyonka;
		[SerializeField]
		private TweenAlpha _varya;
		[SerializeField]
		private TweenAlpha _masha;
		[SerializeField]
		private TweenAlpha _snezha;
		[SerializeField]
		private TweenAlpha _girls;
		[SerializeField]
		private GameObject _videoBlockFader;

		/// <summary>
		/// The tween that Hide reverses and that OnTweenFinished deactivates. It is null when no
		/// fade is shown.
		/// </summary>
		private TweenAlpha _activeFade;

		/// <summary>
		/// False after Hide, so the next finish callback is treated as the end of the reverse play.
		/// </summary>
		private bool _isActive = false;

		public event global::System.Action TweenComplete = delegate { };

		/// <summary>
		/// All tweens share one finish handler, which acts on whichever tween is active.
		/// </summary>
		void Start()
		{
			_companyLogo.onFinished.Add(new EventDelegate(OnTweenFinished));
			_gameLogo.onFinished.Add(new EventDelegate(OnTweenFinished));
			_alyonka.onFinished.Add(new EventDelegate(OnTweenFinished));
			_varya.onFinished.Add(new EventDelegate(OnTweenFinished));
			_masha.onFinished.Add(new EventDelegate(OnTweenFinished));
			_snezha.onFinished.Add(new EventDelegate(OnTweenFinished));
			_girls.onFinished.Add(new EventDelegate(OnTweenFinished));
		}

		void OnDestroy()
		{
			_companyLogo.onFinished.Clear();
			_gameLogo.onFinished.Clear();
			_alyonka.onFinished.Clear();
			_varya.onFinished.Clear();
			_masha.onFinished.Clear();
			_snezha.onFinished.Clear();
			_girls.onFinished.Clear();
		}

		public void Show(FadeID fadeID)
		{
			// An ID with no case keeps the previous active fade, and that fade is replayed.
			switch (fadeID)
			{
				case FadeID.CompanyLogo:
					_activeFade = _companyLogo;
					break;
				case FadeID.GameLogo:
					_activeFade = _gameLogo;
					break;
				case FadeID.Alyonka:
					_activeFade = _alyonka;
					break;
				case FadeID.Varya:
					_activeFade = _varya;
					break;
				case FadeID.Masha:
					_activeFade = _masha;
					break;
				case FadeID.Snezha:
					_activeFade = _snezha;
					break;
				case FadeID.Girls:
					_activeFade = _girls;
					break;
			}

			Show();
		}

		private void Show()
		{
			if (_activeFade == null)
			{
				Debug.LogError("No active fade!");
				return;
			}

			_isActive = true;
			_activeFade.gameObject.SetActive(true);
			_activeFade.PlayForward();
		}

		public void Hide()
		{
			if (_activeFade == null)
			{
				Debug.LogError("No active fade!");
				return;
			}

			// Only the game logo fade also turns off the background.
			if (_activeFade == _gameLogo)
			{
				_background.SetActive(false);
			}

			_isActive = false;
			_activeFade.PlayReverse();
		}

		private void OnTweenFinished()
		{
			if (!_isActive)
			{
				// After a hide, the flag is flipped back to true, the tween object is deactivated
				// and the active fade is cleared, so a later Hide logs an error.
				_isActive = !_isActive;
				_activeFade.gameObject.SetActive(false);
				_activeFade = null;
			}

			TweenComplete();
		}

		public void SetVideoFaderActive(bool toTrue)
		{
			_videoBlockFader.SetActive(toTrue);
		}
	}
}
