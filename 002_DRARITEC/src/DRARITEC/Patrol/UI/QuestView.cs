/*
 * Fills one quest row with the NPC portrait, the localized title and the description. A WaitTime
 * quest shows the cooldown panel. Any other quest shows up to three collectible slots, in the
 * order of the quest's CollectibleParams. AboutObject toggles the details panel, switches the row
 * height between the opened and closed values and repositions the owning table. _widget is set in
 * Start, so that toggle depends on Start having run. Clicks on collectible names and on the mark
 * button are passed up through this row's events.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Items;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Debug = UnityUtils.Debug;

namespace DRARITEC.Patrol.UI
{
	public class QuestView : SceneObject
	{
		[SerializeField]
		private QuestViewColoration _questColoration;

		[SerializeField]
		private QuestCoolDownView _questCoolDown;

		[SerializeField]
		private UILabel _nameQuest;

		[SerializeField]
		private UILabel _questText;

		[SerializeField]
		private UITexture _logoNPC;

		[SerializeField]
		private UIButton _markButton;

		[SerializeField]
		private UIButton _aboutButton;

		[SerializeField]
		private GameObject _aboutGo;

		[SerializeField]
		private GameObject _aboutShadow;

		[SerializeField]
		private QuestCollectableItem _item1;

		[SerializeField]
		private QuestCollectableItem _item2;

		[SerializeField]
		private QuestCollectableItem _item3;

		[SerializeField]
		private UIGrid _grid;

		[Dependency]
		public ItemDB ItemDB { get; private set; }

		[Dependency]
		public NpcDB NpcDB { get; set; }

		[Dependency]
		public AtlasList AtlasList { get; private set; }

		[Dependency]
		public ItemsDatabase ItemsDatabase { get; private set; }

		[Dependency]
		public InteractiveObjectsDB InteractiveObjectsDB { get; private set; }

		[Dependency]
		public DRARITEC.Patrol.Data.Definition.CollectableGroupsDB CollectableGroupsDB { get; private set; }

		/// <summary>
		/// Row heights for the expanded (311) and collapsed (100) states, written to the UIWidget
		/// height in AboutObject.
		/// </summary>
		private int opened = 311;
		private int closed = 100;

		/// <summary>
		/// The table passed to BuildItem; it is repositioned after a height change so the rows
		/// below shift.
		/// </summary>
		private UITable _table;
		private IQuest _quest;
		private UIWidget _widget;

		private event Action<string> QuestCollectItemNameClickedInternal = x => { };
		private event Action<IQuest> MarkButtonClickedInternal = x => { };

		public event Action<string> QuestCollectItemNameClicked
		{
			add
			{
				QuestCollectItemNameClickedInternal += value;
			}
			remove
			{
				QuestCollectItemNameClickedInternal -= value;
			}
		}

		public event Action<IQuest> MarkButtonClicked
		{
			add
			{
				MarkButtonClickedInternal += value;
			}
			remove
			{
				MarkButtonClickedInternal -= value;
			}
		}

		public void BuildItem(IQuest quest, UITable table)
		{
			_table = table;
			_quest = quest;
			var objectType = InteractiveObjectsDB.GetInteractiveObjectType(quest.InteractiveObjectID);
			NpcDef npc = null;
			// Unlock and location-upgrade objects all share one unlock NPC portrait. Other objects
			// look up the NPC whose ID equals the interactive object id. If no NPC matches, the
			// texture is left as it was.
			if (objectType == InteractiveObjectType.Unlock || objectType == InteractiveObjectType.LocationUpgrade)
			{
				npc = NpcDB.Get(InteractiveObjectID.NPC_UnlockNPC);
			}
			else
			{
				npc = NpcDB.Npces.FirstOrDefault(x => x.ID == quest.InteractiveObjectID);
			}

			if (npc != null)
			{
				_logoNPC.mainTexture = npc.RegularPortrait;
			}
			_nameQuest.text = Localization.Get(quest.QuestTitle);
			_questText.text = Localization.Get(quest.QuestDescription);
			if (quest.QuestType == QuestType.WaitTime)
			{
				ActivateCoolDown();
				_questCoolDown.BuildCoolDown(_quest);
			}
			else
			{
				ShowAbout();
				_aboutShadow.SetActive(true);
			}
			_questColoration.PaintItem(_quest);
		}

		private void ActivateCoolDown()
		{
			_questCoolDown.gameObject.SetActive(true);
			_aboutButton.gameObject.SetActive(false);
			_aboutShadow.SetActive(false);
		}

		private void ShowAbout()
		{
			// A quest with no collectibles shows no slots. A quest with more than three shows only
			// the first three.
			if (_quest.CollectibleParams.Count == 0)
			{
				return;
			}
			ActivateCollectableObject(_item1, _quest.CollectibleParams[0]);
			if (_quest.CollectibleParams.Count >= 2)
			{
				ActivateCollectableObject(_item2, _quest.CollectibleParams[1]);
			}
			if (_quest.CollectibleParams.Count >= 3)
			{
				ActivateCollectableObject(_item3, _quest.CollectibleParams[2]);
			}
		}

		private void ActivateCollectableObject(QuestCollectableItem item, CollectibleParam collectibleParam)
		{
			item.gameObject.SetActive(true);

			string textureName = string.Empty;
			// The collectible name is first tried as a group id. If it is a group, the group icon
			// is used; otherwise the name is treated as an item id and that item's texture is
			// used.
			var group = CollectableGroupsDB.GetByID(collectibleParam.CollectItemName);
			if (group == null)
			{
				textureName = ItemDB.GetById(collectibleParam.CollectItemName).GetTextureName();
			}
			else
			{
				textureName = ItemsDatabase.GetGroupIconName(group.Name);
			}

			item.BuildItem(collectibleParam, textureName, AtlasList);
			// The grid is repositioned after each slot is activated, so slots that were turned on
			// earlier line up.
			_grid.Reposition();
		}

		public void AboutObject()
		{
			if (_aboutGo.activeSelf)
			{
				_aboutGo.SetActive(false);
				// The arrow turns by a half turn on each toggle, in opposite directions, so two
				// toggles bring it back to its starting angle.
				_aboutButton.transform.Rotate(new Vector3(0, 0, 180));
				_widget.height = closed;
			}
			else
			{
				_aboutGo.SetActive(true);
				_aboutButton.transform.Rotate(new Vector3(0, 0, -180));
				_widget.height = opened;
			}
			_table.Reposition();
		}

		public void OnMarkButtonClick()
		{
			MarkButtonClickedInternal(_quest);
		}

		private void Start()
		{
			_aboutButton.onClick.Add(new EventDelegate(AboutObject));
			_markButton.onClick.Add(new EventDelegate(OnMarkButtonClick));

			_widget = GetComponent<UIWidget>();
			// All three slots are subscribed even if ShowAbout never activated them; an inactive
			// slot simply never raises the event.
			_item1.QuestCollectItemNameClicked += OnCollectItemClick;
			_item2.QuestCollectItemNameClicked += OnCollectItemClick;
			_item3.QuestCollectItemNameClicked += OnCollectItemClick;
		}

		private void OnCollectItemClick(string itemName)
		{
			QuestCollectItemNameClickedInternal(itemName);
		}

		private void OnDestroy()
		{
			_aboutButton.onClick.Clear();
			_markButton.onClick.Clear();

			_item1.QuestCollectItemNameClicked -= OnCollectItemClick;
			_item2.QuestCollectItemNameClicked -= OnCollectItemClick;
			_item3.QuestCollectItemNameClicked -= OnCollectItemClick;
		}
	}
}
