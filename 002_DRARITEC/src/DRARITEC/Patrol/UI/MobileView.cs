/*
 * Main screen of the in-game phone. It swaps between the main page and one open panel, shows the
 * local time and date every frame, and turns the message and quest buttons on or off by GUI
 * control state. It also shows the time-of-day and rain icons. Close, fader and bank clicks are
 * passed on as events for other code to handle.
 */
using System;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.UI.Map;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class MobileView : SceneObject
	{
		[SerializeField]
		UIButton _closeButton;
		[SerializeField]
		UIButton _faderButton;

		[SerializeField]
		UIButton _messagesButton;
		[SerializeField]
		UIButton _questsButton;
		[SerializeField]
		UIButton _dailyQuestsButton;
		[SerializeField]
		UIButton _bankButton;

        [SerializeField]
		UILabel _dateLabel;
		[SerializeField]
		UILabel _timeLabel;

		[SerializeField] private GameObject _main;
		[SerializeField] private GameObject _rainIcon;
		[SerializeField] private GameObject _morningIcon;
		[SerializeField] private GameObject _afternoonIcon;
		[SerializeField] private GameObject _eveningIcon;
		[SerializeField] private GameObject _nightIcon;

		/// <summary>
		/// The panel that was last opened or closed; OnDisable uses it to bring back the main page.
		/// </summary>
		private GameObject _currentButton;

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public event Action CloseButtonClicked = () => { };
		public event Action OpenBankClick = () => { };
			
		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider { get; set; }
		[Dependency]
		public MapMediator MapMediator { get; set; }

        /// <summary>
        /// Hides the main page and shows the given panel; ClickBackPanel, reached through
        /// MobileTab, undoes it.
        /// </summary>
        public void ClickMobilePanel(GameObject button)
        {
            _currentButton = button;
            _main.SetActive(false);
            button.SetActive(true);
            
        }

        public void ClickBackPanel(GameObject button)
        {
            _currentButton = button;
            _main.SetActive(true);
            button.SetActive(false);
            
        }

        public void OnDisable()
        {
            // Turning the phone off returns it to the main page, so reopening it does not start
            // inside a panel.
            if (_currentButton != null)
            {
                _main.SetActive(true);
                _currentButton.SetActive(false);
            }
        }

        private void Start()
		{
			
            _closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			_faderButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			
			_bankButton.onClick.Add(new EventDelegate(() => OpenBankClick()));
		}

		void Update()
		{
			// The provider's UTC time is converted to device local time, so 14:05 UTC at UTC+3
			// shows "17:05" on a 24-hour clock, with the date as day/month/year.
			var time = CurrentTimeProvider.CurrentTimeUtc.ToLocalTime();
			_timeLabel.text = string.Format("{0:HH:mm}", time);
			_dateLabel.text = string.Format("{0:dd/MM/yyyy}", time);
			
		}

		public void UpdateControlState(GuiControlID guiControlID, bool state)
		{
			switch (guiControlID)
			{
				case GuiControlID.MessagesButton:
					_messagesButton.gameObject.SetActive(state);
					break;
				case GuiControlID.QuestsButton:
					_questsButton.gameObject.SetActive(state);
					break;
				case GuiControlID.DailyQuestsButton:
					_dailyQuestsButton.gameObject.SetActive(state);
					break;
				// All other control IDs are ignored.
				default:
					break;
			}
		}

		public void UpdateNatureMarkers(LightCycle lightCycle, Weather weather)
		{
			// Each of the four listed cycles lights exactly one icon, and any other value hides
			// them all; the rain icon depends only on the weather.
			_morningIcon.SetActive(lightCycle == LightCycle.Morning);
			_afternoonIcon.SetActive(lightCycle == LightCycle.Afternoon);
			_eveningIcon.SetActive(lightCycle == LightCycle.Evening);
			_nightIcon.SetActive(lightCycle == LightCycle.Night);
			_rainIcon.SetActive(weather == Weather.Rain);
		}
	}
}
