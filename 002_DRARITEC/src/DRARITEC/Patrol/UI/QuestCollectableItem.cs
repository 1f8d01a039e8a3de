/*
 * Shows one quest collectible as a "collected/needed" label, an icon and a fill bar. The colors
 * and a completed marker change when the goal is reached exactly. A button click reports the
 * item's name through an event, but only after BuildItem has supplied the data.
 */
using System;
using DRARITEC.Patrol.Data.State;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class QuestCollectableItem : MonoBehaviour
	{
		[SerializeField]
		private UIButton _button;

		[SerializeField]
		private UILabel _collected;

		[SerializeField]
		private UISprite _collectItemIcon;

		[SerializeField]
		private GameObject _completed;

		[SerializeField]
		private UISprite _progress;

		[SerializeField]
		private Color _blueColor;

		[SerializeField]
		private Color _pinkColor;

		private CollectibleParam _collectItem;

		private event Action<string> QuestCollectItemNameClickedInternal = x => { };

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

		public string ItemName { get; private set; }

		private void Start()
		{
			if (_button != null) _button.onClick.Add(new EventDelegate(OnButtonClick));
		}

		private void OnDestroy()
		{
			if (_button != null) _button.onClick.Clear();
		}

		/// <summary>
		/// Example: Collected 2 and NeedToCollect 5 give the label "2/5" and a fill of 0.4. The
		/// float cast keeps the division from truncating to 0.
		/// </summary>
		public void BuildItem(CollectibleParam collectItem, string textureName, AtlasList atlasList)
		{
			_collectItem = collectItem;
			ItemName = _collectItem.CollectItemName;

			_collected.text = collectItem.Collected + "/" + collectItem.NeedToCollect;
			var atlas = atlasList.GetAtlasByTextureName(textureName);
			if (atlas != null) _collectItemIcon.atlas = atlas;
			_collectItemIcon.spriteName = textureName;
			_progress.fillAmount = (float)collectItem.Collected / collectItem.NeedToCollect;

			// Completion needs exact equality, so Collected 5 of 5 counts as complete.
			if (collectItem.NeedToCollect - collectItem.Collected == 0)
			{
				_completed.SetActive(true);
				_progress.color = _pinkColor;
				_collected.color = _pinkColor;
				_progress.fillDirection = UIBasicSprite.FillDirection.Radial360;
				_progress.applyGradient.ToString();
			}
			else
			{
				_completed.SetActive(false);
				_progress.color = _blueColor;
				_collected.color = _blueColor;
			}
		}

		/// <summary>
		/// A click before BuildItem has run raises nothing, because _collectItem is still null.
		/// </summary>
		private void OnButtonClick()
		{
			if (_collectItem != null)
			{
				QuestCollectItemNameClickedInternal(_collectItem.CollectItemName);
			}
		}
	}
}
