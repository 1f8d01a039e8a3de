/*
 * Chooses which fade screen to show for application start, scene change or attic, and relays the
 * view's tween completion as FadeComplete. It also toggles a video blocking layer whenever the
 * video camera starts or finishes. Initialize must create the view before any fade call.
 */
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Video;
using System;
using UnityDI;

namespace DRARITEC.Patrol.UI
{
	public class FaderMediator : IGuiPanel
	{
		private FaderView _faderView;
		/// <summary>
		/// The first Scene or Attic fade shows the game logo and sets this flag. Later fades show a
		/// character or the girls screen.
		/// </summary>
		private bool _notFirstShow = false;

		public event Action FadeComplete = delegate { };

		public GuiPanelID GuiPanelId { get { return GuiPanelID.Fader; } }


		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		[Dependency]
		public Data.Models.PlayerModel PlayerModel { private get; set; }

		[Dependency]
		public VideoCamera VideoCamera { get; set; }


		/// <summary>
		/// Show and Hide do nothing. Fading goes through ShowFade and HideFade.
		/// </summary>
		public void Show()
		{

		}

		public void Hide()
		{

		}

		public void Initialize(UnityEngine.Transform uiRoot)
		{
			_faderView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Fader.Value).GetComponent<FaderView>();
			_faderView.gameObject.name = PrefabsProvider.Fader.Value.name;
			_faderView.TweenComplete += OnFadeComplete;
			// The blocking layer stays on from VideoStarted until VideoFinished.
			VideoCamera.VideoStarted += () => { _faderView.SetVideoFaderActive(true); };
			VideoCamera.VideoFinished += () => { _faderView.SetVideoFaderActive(false); };
		}

		public void ShowFade(FadeType fadeType)
		{
			switch (fadeType)
			{
				case FadeType.Application:
					_faderView.Show(FadeID.CompanyLogo);
					break;
				case FadeType.Scene:
					if (_notFirstShow)
					{
						var characterType = PlayerModel.Character;

						// A character type without a case leaves the view untouched, so no fade
						// plays.
						switch (characterType)
						{
							case CharacterType.Alyonka:
								_faderView.Show(FadeID.Alyonka);
								break;
							case CharacterType.Masha:
								_faderView.Show(FadeID.Masha);
								break;
							case CharacterType.Snezha:
								_faderView.Show(FadeID.Snezha);
								break;
							case CharacterType.Varya:
								_faderView.Show(FadeID.Varya);
								break;
						}
					}
					else
					{
						_notFirstShow = true;
						_faderView.Show(FadeID.GameLogo);
					}
					break;
				case FadeType.Attic:
					if (_notFirstShow)
					{
						_faderView.Show(FadeID.Girls);
					}
					else
					{
						_notFirstShow = true;
						_faderView.Show(FadeID.GameLogo);
					}
					break;
			}
		}

		public void HideFade()
		{
			_faderView.Hide();
		}

		/// <summary>
		/// Raised both when a fade finishes showing and when it finishes hiding.
		/// </summary>
		void OnFadeComplete()
		{
			FadeComplete();
		}
	}
}
