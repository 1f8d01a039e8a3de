/*
 * Asset made from the editor menu that holds the localization keys for each kind of notification
 * text.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Notifications
{
	[CreateAssetMenu(menuName = "DB/NotificationsDB")]

	public class NotificationsDB : ScriptableObject
	{
		public string
			QuestCoolDownNotification
		,	UnlockNotification
		,	UpgradeNotification
		,	DailyQuestUpdatedNotification
		,	SeasonQuestCoolDownNotification
		,	DailyQuestRewardNotification
		;
	}
}
