using System;
using System.Linq;

using DRARITEC.NotificationAndroid;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.TimeManagement;

using UnityDI;

namespace DRARITEC.Patrol.Notifications
{
	/// <summary>
	/// Keeps one scheduled push per quest cooldown, unlock, upgrade and daily quest update,
	/// refreshing each when its model changes.
	/// </summary>
	public class NotificationsManager : IDependent
	{
		#region Dependencies

		[Dependency]
		public NotificationsDB NotificationKeys { get; private set; }

		[Dependency]
		public NotificationsService NotificationsService { get; private set; }

		[Dependency]
		public ICurrentTimeProvider ICurrentTimeProvider { get; private set; }

		[Dependency]
		public ISaveController SaveController { get; private set; }

		[Dependency]
		public QuestsModel QuestsModel { get; private set; }

		[Dependency]
		public UnlocksModel UnlocksModel { get; private set; }

		[Dependency]
		public LocationUpgradesModel LocationUpgradesModel { get; private set; }

		[Dependency]
		public DailyQuestDB DailyQuestDB { get; private set; }

		[Dependency]
		public DailyQuestModel DailyQuestModel { get; private set; }

		[Dependency]
		public SeasonQuestsManager SeasonQuestsManager { get; private set; }

		#endregion

		#region IDependent members

		public void OnInjected()
		{
			// The initial calls pick up timers already running from saved state; the subscriptions
			// only catch later changes.
			UpdateCoolDownQuestPush();
			QuestsModel.QuestModelChanged += UpdateCoolDownQuestPush;

			// The argument is ignored; any id rebuilds every in-progress unlock.
			UpdateUnlocksPush(UnlockID.UL_Forest_BusStop);
			UnlocksModel.UnlockStarted += UpdateUnlocksPush;

			UpdateUpgradesPush(LocationUpgradeID.Nothing);
			LocationUpgradesModel.LocationUpgradeStarted += UpdateUpgradesPush;

			// Daily quests are scheduled only here and are not subscribed to model changes, so
			// they are updated only at injection.
			UpdateDailyQuestsPush();
		}

		public void OnDispose()
		{
			QuestsModel.QuestModelChanged -= UpdateCoolDownQuestPush;
			UnlocksModel.UnlockStarted -= UpdateUnlocksPush;
			LocationUpgradesModel.LocationUpgradeStarted -= UpdateUpgradesPush;
		}

		#endregion

		#region Functions

		/// <summary>
		/// Methode to show wait time of Quest push notification
		/// </summary>
		private void UpdateCoolDownQuestPush()
		{
			// Snapshots the quests first so the loop works on a fixed list.
			var quests = QuestsModel.Quests.ToList();

			for (var i = 0; i < quests.Count; i++)
			{
				var quest = quests[i];

				if (quest.QuestType == QuestType.WaitTime)
				{
					NotificationsService.AddNotification(
						new Notification
						{
							Message = Localization.Get(NotificationKeys.QuestCoolDownNotification),
							Time = quest.CooldownParam.TimeQuestStart.AddSeconds(quest.CooldownParam.SecondsToUnlock).ToLocalTime()
						},
						"CoolDownQuest_" + quest.Id);
				}
			}
		}

		/// <summary>
		/// Methode to show wait time of Unlock push notification
		/// </summary>
		/// <param name="id">Unlock Id</param>
		private void UpdateUnlocksPush(UnlockID id)
		{
			var unlocks = UnlocksModel.GetUnlockStates();

			foreach (var unlock in unlocks)
			{
				if (unlock.UnlockState == UnlockState.InProgress)
				{
					NotificationsService.AddNotification(
						new Notification
						{
							Message = Localization.Get(NotificationKeys.UnlockNotification),
							Time = unlock.CompleteDateTime.ToLocalTime()
						},
						"Unlock_" + unlock.ID);
				}
			}
		}

		/// <summary>
		/// Methode to show wait time of Upgrade push notification
		/// </summary>
		/// <param name="id">Upgrade Id</param>
		private void UpdateUpgradesPush(LocationUpgradeID id)
		{
			var upgrades = LocationUpgradesModel.GetLocationUpgradeStates();

			foreach (var upgrade in upgrades)
			{
				if (upgrade.LocationUpgradeState == LocationUpgradeState.InProgress)
				{
					NotificationsService.AddNotification(
						new Notification
						{
							Message = Localization.Get(NotificationKeys.UpgradeNotification),
							Time = upgrade.CompleteDateTime.ToLocalTime()
						},
						"Upgrade_" + upgrade.ID);
				}
			}
		}

		/// <summary>
		/// Метод для обновления уведомлений о дейливи квестах
		/// </summary>
		private void UpdateDailyQuestsPush()
		{
			//Если ни один из генераторов дейливи квестов сейчас не работает, уходить
			if (DailyQuestModel.GeneratorIsActive.All(x => !x))
			{
				return;
			}

			// Builds today's generator time in UTC from DailyQuestDB.Hour and Minute; seconds are
			// zeroed.
			var activateQuestTime = ICurrentTimeProvider.CurrentTimeUtc;

			//Выбираем корректные значения для времени выполнения
			activateQuestTime = new DateTime(
									activateQuestTime.Year,
									activateQuestTime.Month,
									activateQuestTime.Day,
									DailyQuestDB.Hour,
									DailyQuestDB.Minute,
									0);

			//Если текущая дата "раньше", нежели та, на которую мы хотим отправить Push Notification
			//То добавляем к этой дате (к величине времени, на которую, мы хотим отправить Push Notification) один день
			if (activateQuestTime.CompareTo(ICurrentTimeProvider.CurrentTimeUtc) < 0)
			{
				// A target that is earlier than now or equal to now moves to the next day, so the
				// push is always in the future. At 18:30 with a target of 09:00 it becomes 09:00
				// tomorrow.
				activateQuestTime = activateQuestTime.AddDays(1);
			}
			//Если мы хотим отправить уведомление в аккурат сейчас - отправляем через сутки
			else if (activateQuestTime.CompareTo(ICurrentTimeProvider.CurrentTimeUtc) == 0)
			{
				activateQuestTime = activateQuestTime.AddDays(1);
			}

			//Переносим время из UTC в Локальное
			activateQuestTime = activateQuestTime.ToLocalTime();

			// The time was converted to local just before, because mute hours are checked in local
			// hours.
			NotificationsService.AddNotification(
				new Notification
				{
					Message = Localization.Get(NotificationKeys.DailyQuestUpdatedNotification),
					Time = activateQuestTime
				},
				"DailyQuestUpdate");
		}

		private void UpdateDailyQuestRewardPush()
		{
			var dailyQuests = DailyQuestModel.GetDailyQuests();

			foreach (var quest in dailyQuests)
			{
				if (DailyQuestModel.DailyQuestCanBePassed(quest))
				{
					// Schedules a reminder four local hours from now as soon as any daily quest
					// can be passed. Only the first such quest counts.
					NotificationsService.AddNotification(
						new Notification
						{
							Message = Localization.Get(NotificationKeys.DailyQuestRewardNotification),
							Time = ICurrentTimeProvider.CurrentTimeUtc.ToLocalTime().AddHours(4)
						},
						"DailyQuestRewards");

					return;
				}
			}

			// Reached only when no quest qualifies; it clears any reminder still pending.
			NotificationsService.DeleteNotification("DailyQuestRewards");
		}

		#endregion
	}
}
