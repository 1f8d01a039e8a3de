/*
 * Shows the phone's badge icons for new messages, quests, daily quests and an available ad video,
 * and plays a sound for each badge that has new data. After injection, UpdateView is subscribed to
 * the change and read events of the three models, to video availability and to purchase init, so
 * every update recomputes all badges from scratch. GUI control state changes can force the message
 * badge hidden. With _jumpIfActive set, the object bounces at intervals while a message or daily
 * quest badge is shown.
 */
using DG.Tweening;
using DRARITEC.AppodealAds;
using DRARITEC.Audio;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Purchases;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class MobileNotifications : SceneObject, IDependent
	{
		[SerializeField]
		private GameObject _messageIcon;
		[SerializeField]
		private GameObject _questIcon;
		[SerializeField]
		private GameObject _dailyQuestIcon;
	    [SerializeField] 
	    private GameObject _adsQuestIcon;
		[SerializeField]
		private UITable _table;

		/// <summary>
		/// True while the messages button is switched off in GuiControlsManager; it overrides
		/// MessagesModel.HasNewData.
		/// </summary>
		private bool _forcedMsgIconHide;
	    [SerializeField] 
	    private bool _jumpIfActive;

		[Dependency]
		public DailyQuestModel DailyQuestModel { get; private set; }
		[Dependency]
		public QuestsModel QuestsModel { get; private set; }
		[Dependency]
		public MessagesModel MessagesModel { get; private set; }
		[Dependency]
		public Camera Camera { get; private set; }
	    [Dependency]
	    public GuiControlsManager ControlsManager { get; set; }
	    [Dependency] 
	    public AppodealWrapper AppodealWrapper { get; set; }
	    [Dependency] 
	    public IInAppPurchases InAppPurchases { get; set; }

	    public void OnInjected()
		{
			// Read from the current control state, so the badge is right before any StateUpdated
			// event arrives.
			_forcedMsgIconHide = !ControlsManager.GetGuiControlState(GuiControlID.MessagesButton);
			ControlsManager.StateUpdated += OnGuiStateChanged;

			DailyQuestModel.OnDataChange += UpdateView;
			DailyQuestModel.OnDataRead += UpdateView;

			QuestsModel.QuestModelChanged += UpdateView;
			QuestsModel.OnDataRead += UpdateView;

			MessagesModel.OnModelChange += UpdateView;
			MessagesModel.OnDataRead += UpdateView;

            AppodealWrapper.VideoAvailabilityStateChanged += UpdateView;

            InAppPurchases.InitFinished += UpdateView;

		    if (_jumpIfActive)
		    {
                // Called by name: first after 1 second, then every 0.5 seconds. The compiler would
                // not catch a rename of Vibrate.
                InvokeRepeating("Vibrate", 1f, 0.5f);
            }
		}

        void Vibrate()
        {
            // The jump rises 15 units in 0.25 s and comes back (2 yoyo loops), taking 0.5 s in
            // all, the same as the repeat interval, so the bounces follow each other without
            // overlapping.
            if (_messageIcon.activeSelf || _dailyQuestIcon.activeSelf)
                transform.DOLocalMoveY(transform.localPosition.y + 15f, 0.25f).SetLoops(2, LoopType.Yoyo);
        }

		private void OnGuiStateChanged(GuiControlID id, bool toTrue)
		{
			if (id != GuiControlID.MessagesButton)
				return;

			_forcedMsgIconHide = !toTrue;
			UpdateView();
		}

		private void UpdateView()
		{
			if (_messageIcon != null)
			{
				// A forced hide wins even when there are new messages, and it also silences the
				// message sound.
				if (_forcedMsgIconHide)
				{
					_messageIcon.SetActive(false);
				}
				else
				{
					_messageIcon.SetActive(MessagesModel.HasNewData);
					if (MessagesModel.HasNewData)
					{
						// The sound plays on every call while HasNewData is true, so any of the
						// subscribed events can replay it.
						Sound.NewMessageNotification.Play(Camera.transform);
					}
				}
			}

			// The null checks let a prefab leave out any of the badges.
			if (_questIcon != null)
			{
				_questIcon.SetActive(QuestsModel.HasNewData);
				if (QuestsModel.HasNewData)
				{
					Sound.QuestNotification.Play(Camera.transform);
				}
			}

			if (_dailyQuestIcon != null)
			{
				_dailyQuestIcon.SetActive(DailyQuestModel.HasNewData);
				if (DailyQuestModel.HasNewData)
				{
					Sound.DailyQuestNotification.Play(Camera.transform);
				}
			}

            if(_adsQuestIcon != null)
                _adsQuestIcon.SetActive(AppodealWrapper.VideoIsAvailable);

	        if (_table != null)
			{
				// Re-lays out the table, because turning badges on or off changes which rows it
				// holds.
				_table.Reposition();
			}
		}

		/// <summary>
		/// Removes the handlers that OnInjected put on the three models and the video wrapper.
		/// </summary>
		public void OnDestory()
		{
			DailyQuestModel.OnDataChange -= UpdateView;
			DailyQuestModel.OnDataRead -= UpdateView;

			QuestsModel.QuestModelChanged -= UpdateView;
			QuestsModel.OnDataRead -= UpdateView;

			MessagesModel.OnModelChange -= UpdateView;
			MessagesModel.OnDataRead -= UpdateView;

            AppodealWrapper.VideoAvailabilityStateChanged -= UpdateView;
        }
	}
}
