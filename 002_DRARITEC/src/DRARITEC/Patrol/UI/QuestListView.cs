/*
 * Lists the quests that are not yet passed in a scrolling table, with marked quests placed first.
 * The whole list is rebuilt whenever the quest model reports a change or a new marked quest.
 * OnInjected runs after the dependencies are set, subscribes to the model and builds the first
 * view. OnDestroy unsubscribes again. Mark clicks and collectible-name clicks come up from each
 * row; the first goes to the model and the second to the collectable-info mediator.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.System;
using System.Linq;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class QuestListView : SceneObject, IDependent
	{
		[Dependency]
		public QuestsModel QuestsModel { private get; set; }

		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { private get; set; }

		[Dependency]
		public CollectableInfoMediator CollectableInfoMediator { private get; set; }

		[SerializeField]
		private UIScrollView _scroll;

		[SerializeField]
		private UITable _table;

		private global::System.Collections.Generic.IEnumerable<IQuest> _questList;

		public void OnInjected()
		{
			// Fetched once here; later rebuilds enumerate this same object again.
			_questList = QuestsModel.GetUnPassedQuests();
			QuestsModel.QuestModelChanged += BuildView;
			QuestsModel.MarkedQuestChanged += MarkedQuestChanged;
			BuildView();
		}

		private void MarkedQuestChanged(IQuest obj)
		{
			BuildView();
		}

		private void OnDestroy()
		{
			QuestsModel.QuestModelChanged -= BuildView;
			QuestsModel.MarkedQuestChanged -= MarkedQuestChanged;
		}

		private void OnEnable()
		{
			_table.Reposition();
			QuestsModel.HasNewData = false;
		}

		private void BuildView()
		{
			ClearView();
			// The new-data flag is cleared only while the list is visible; a rebuild while hidden
			// leaves it set until OnEnable.
			if (gameObject.activeInHierarchy)
			{
				QuestsModel.HasNewData = false;
			}
			// Mark is a bool, and true sorts above false when descending, so marked quests come
			// first.
			foreach (var item in _questList.OrderByDescending(x => x.Mark))
			{
				var go = NGUITools.AddChild(_table.gameObject, PrefabsProvider.QuestItem.Value);
				var quest = go.GetComponent<QuestView>();
				quest.BuildItem(item, _table);

				quest.MarkButtonClicked += OnQuestMarkClicked;
				quest.QuestCollectItemNameClicked += OnCollectItemClick;
			}
			_table.Reposition();
			_scroll.ResetPosition();
		}

		private void ClearView()
		{
			// Handlers are removed before the rows are deleted so that the deleted rows keep no
			// references back to this list.
			var itemsInBuy = _table.gameObject.GetComponentsInChildren<QuestView>();
			foreach (var item in itemsInBuy)
			{
				item.MarkButtonClicked -= OnQuestMarkClicked;
				item.QuestCollectItemNameClicked -= OnCollectItemClick;
			}
			_table.transform.DeleteChildrenSoftly();
		}

		private void OnQuestMarkClicked(IQuest quest)
		{
			// Clicking the quest that is already marked does nothing. This avoids a needless model
			// change and rebuild.
			if (QuestsModel.GetMarkedQuest() == quest)
			{
				return;
			}
			QuestsModel.ChangeMarkedQuest(quest.Id);
			BuildView();
		}

		private void OnCollectItemClick(string itemName)
		{
			CollectableInfoMediator.ShowCollectableInfo(itemName);
		}
	}
}
