/*
 * Turns a panel of debug buttons into plain C# events. Start attaches a handler to each serialized
 * UIButton's onClick list that raises the matching event, and OnDestroy empties those lists again.
 * Subscribers listen only to the events and never touch the buttons. The close button and the
 * fader button both raise CloseButtonClicked. _sensetiveContentBlockerButton raises no event: it
 * hides itself when clicked and is shown again each time the component is enabled.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class DebugView : MonoBehaviour
	{
		/// <summary>
		/// Each event starts with an empty handler that outside code cannot remove, so raising it
		/// needs no null check even when nobody has subscribed.
		/// </summary>
		public event Action CurrencySoftButtonClicked = () => { };
		public event Action CurrencyHardButtonClicked = () => { };
		public event Action QuestItemsButtonClicked = () => { };
		public event Action QuestCooldownButtonClicked = () => { };
		public event Action AtticGradeUpButtonClicked = () => { };
		public event Action AtticGradeDownButtonClicked = () => { };
		public event Action ShopsGradeUpButtonClicked = () => { };
		public event Action ShopsGradeDownButtonClicked = () => { };
		public event Action EnableAllGUIButtonClicked = () => { };
		public event Action UnlockAllButtonClicked = () => { };
		public event Action UpgradeAllButtonClicked = () => { };
		public event Action DailyUpdateButtonClicked = () => { };
		public event Action NextOfferButtonClicked = () => { };
		public event Action NextLightCycleButtonClicked = () => { };
		public event Action SwitchWeatherButtonClicked = () => { };
		public event Action GetAllCollectablesButtonClicked = () => { };
		public event Action SkipTutorialButtonClicked = () => { };
		public event Action RestartGameButtonClicked = () => { };
		public event Action CloseButtonClicked = () => { };
		
		/// <summary>
		/// All buttons are assigned in the Inspector, and Start and OnDestroy dereference every
		/// one, so a missing reference throws there.
		/// </summary>
		[SerializeField] private UIButton _currencySoftButton;
		[SerializeField] private UIButton _currencyHardButton;
		[SerializeField] private UIButton _questItemsButton;
		[SerializeField] private UIButton _questCooldownButton;
		[SerializeField] private UIButton _atticGradeUpButton;
		[SerializeField] private UIButton _atticGradeDownButton;
		[SerializeField] private UIButton _shopsGradeUpButton;
		[SerializeField] private UIButton _shopsGradeDownButton;
		[SerializeField] private UIButton _enableAllGUiButton;
		[SerializeField] private UIButton _unlockAllButton;
		[SerializeField] private UIButton _upgradeAllButton;
		[SerializeField] private UIButton _dailyUpdateButton;

		[SerializeField] private UIButton _nextOfferButton;
		[SerializeField] private UIButton _nextLightCycleButton;
		[SerializeField] private UIButton _switchWeatherButton;
		[SerializeField] private UIButton _getAllCollectablesButton;
		[SerializeField] private UIButton _skipTutorialButton;
		[SerializeField] private UIButton _restartGameButton;
		[SerializeField] private UIButton _sensetiveContentBlockerButton;
		[SerializeField] private UIButton _closeButton;
		
		/// <summary>
		/// Clicking the fader counts as closing the panel, the same as the close button.
		/// </summary>
		[SerializeField] private UIButton _faderButton;

		/// <summary>
		/// The lambdas read the event fields when a click happens, not when they are attached, so
		/// handlers added after Start still receive clicks.
		/// </summary>
		private void Start()
		{
			_currencySoftButton.onClick.Add(new EventDelegate(() => CurrencySoftButtonClicked()));
			_currencyHardButton.onClick.Add(new EventDelegate(() => CurrencyHardButtonClicked()));
			_questItemsButton.onClick.Add(new EventDelegate(() => QuestItemsButtonClicked()));
			_questCooldownButton.onClick.Add(new EventDelegate(() => QuestCooldownButtonClicked()));
			_atticGradeUpButton.onClick.Add(new EventDelegate(() => AtticGradeUpButtonClicked()));
			_atticGradeDownButton.onClick.Add(new EventDelegate(() => AtticGradeDownButtonClicked()));
			_shopsGradeUpButton.onClick.Add(new EventDelegate(() => ShopsGradeUpButtonClicked()));
			_shopsGradeDownButton.onClick.Add(new EventDelegate(() => ShopsGradeDownButtonClicked()));
			_enableAllGUiButton.onClick.Add(new EventDelegate(() => EnableAllGUIButtonClicked()));
			_unlockAllButton.onClick.Add(new EventDelegate(() => UnlockAllButtonClicked()));
			_upgradeAllButton.onClick.Add(new EventDelegate(() => UpgradeAllButtonClicked()));
			_dailyUpdateButton.onClick.Add(new EventDelegate(() => DailyUpdateButtonClicked()));
			_nextOfferButton.onClick.Add(new EventDelegate(() => NextOfferButtonClicked()));
			_nextLightCycleButton.onClick.Add(new EventDelegate(() => NextLightCycleButtonClicked()));
			_switchWeatherButton.onClick.Add(new EventDelegate(() => SwitchWeatherButtonClicked()));
			_getAllCollectablesButton.onClick.Add(new EventDelegate(() => GetAllCollectablesButtonClicked()));
			_skipTutorialButton.onClick.Add(new EventDelegate(() => SkipTutorialButtonClicked()));
			_restartGameButton.onClick.Add(new EventDelegate(() => RestartGameButtonClicked()));
			_closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			_faderButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));

			// This button is wired to a local method instead of an event, so its effect stays
			// inside this view and no subscriber is told.
			_sensetiveContentBlockerButton.onClick.Add(new EventDelegate(OnSensetiveContentBlockerButtonClick));

		}

		/// <summary>
		/// Clear removes every delegate on each button's list, including any added by other code,
		/// not just the ones Start attached.
		/// </summary>
		private void OnDestroy()
		{
			_currencySoftButton.onClick.Clear();
			_currencyHardButton.onClick.Clear();
			_questItemsButton.onClick.Clear();
			_questCooldownButton.onClick.Clear();
			_atticGradeUpButton.onClick.Clear();
			_atticGradeDownButton.onClick.Clear();
			_shopsGradeUpButton.onClick.Clear();
			_shopsGradeDownButton.onClick.Clear();
			_enableAllGUiButton.onClick.Clear();
			_unlockAllButton.onClick.Clear();
			_upgradeAllButton.onClick.Clear();
			_dailyUpdateButton.onClick.Clear();
			_nextOfferButton.onClick.Clear();
			_skipTutorialButton.onClick.Clear();
			_nextLightCycleButton.onClick.Clear();
			_switchWeatherButton.onClick.Clear();
			_getAllCollectablesButton.onClick.Clear();
			_restartGameButton.onClick.Clear();
			_closeButton.onClick.Clear();
			_faderButton.onClick.Clear();
			_sensetiveContentBlockerButton.onClick.Clear();

		}

		/// <summary>
		/// Runs on every enable, including the first one before Start, so the blocker is visible
		/// again each time the panel is re-enabled after being dismissed.
		/// </summary>
		private void OnEnable()
		{
			_sensetiveContentBlockerButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// Hides only the blocker's own GameObject; the rest of the panel is left as it is.
		/// </summary>
		private void OnSensetiveContentBlockerButtonClick()
		{
			_sensetiveContentBlockerButton.gameObject.SetActive(false);
		}
	}
}
