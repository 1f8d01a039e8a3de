/*
 * Shows a reward popup that lays out one instantiated reward prefab per dictionary entry. The item
 * count picks one of five preset grids and a scale: 1 uses the super-large grid, 2 the large, 3–4
 * the medium, 5–6 the small, and 7–9 the two-small grid. Items are placed manually, left to right
 * and then downward. Rows hold three items, or two for the medium grid. A few counts move a row by
 * half or a whole cell so that short rows sit off the left edge. Both buttons close the popup by
 * deactivating this object.
 */
namespace DRARITEC.Patrol.UI
{
	using Items;
    using global::System.Collections.Generic;
    using NGUI.AtlasGenerator;
    using UnityEngine;
    using global::System.Linq;

	public class RewardView : MonoBehaviour
	{
		[SerializeField]
		private UIButton _okButton;
		[SerializeField]
		private UIButton _faderButton;
		[SerializeField]
		private GameObject _rewardPref;

		[SerializeField]
		private UIGrid _twoSmallGrid;
		[SerializeField]
		private UIGrid _smallGrid;
		[SerializeField]
		private UIGrid _mediumGrid;
		[SerializeField]
		private UIGrid _largeGrid;
		[SerializeField]
		private UIGrid _superLargeGrid;
		/// <summary>
		/// This is a horizontal offset measured in cell widths. Once set for an item, it also
		/// applies to every later item in the same call.
		/// </summary>
		private float _shiftCoeficсient;


		private UIGrid _grid;
		/// <summary>
		/// These scale factors, one per grid, are applied both to item spacing and to each item's
		/// localScale.
		/// </summary>
		public float TwoSmallIndex = 0.7f;
		public float SmallIndex = 0.83f;
		public float MediumIndex = 1f;
		public float LargeIndex = 1.1f;
		public float SuperLargeIndex = 2f;

		/// <summary>
		/// This is the largest column index before wrapping. A value of 2 gives three items per
		/// row, and 1 gives two.
		/// </summary>
		private int _maxItemsinGrid = 2;
		private float _index = 1f;

		//заполняем UIgrid наградами большие по 1, 2 средние по 4 штуки, и маленькие по 9
		public void Start()
		{
			// Deactivating the object directly closes the popup without going through
			// RewardMediator.Hide.
			_okButton.onClick.Add(new EventDelegate(() =>
			{
				gameObject.SetActive(false);
			}));
			_faderButton.onClick.Add(new EventDelegate(() =>
			{
				gameObject.SetActive(false);
			}));
		}

		public void InitRewardList(Dictionary<string, int> bonusList, AtlasList AtlasList, ItemDB ItemDB)
		{
			// Both values are reset on each call, so the shift and the two-per-row limit of the
			// medium grid don't carry over from an earlier reward.
			_shiftCoeficсient = 0f;
			_maxItemsinGrid = 2;
			// Every grid is emptied, not just the one about to be used, so items from a
			// differently sized earlier reward don't remain.
			RebuildGrid(_twoSmallGrid);
			RebuildGrid(_smallGrid);
			RebuildGrid(_mediumGrid);
			RebuildGrid(_largeGrid);
			RebuildGrid(_superLargeGrid);

			var count = bonusList.Count();
			// For a count of 0, or of 10 or more, this only logs a warning and leaves _grid and
			// _index as the previous call set them.
			SetCustomParam(count);
			if (bonusList.Any())
			{
				var i = 0;
				var h = 0;
				foreach (var item in bonusList)
				{
					var reward = NGUITools.AddChild(_grid.gameObject, _rewardPref);
					reward.SetActive(true);
					ChangeToCustomCoeficcient(count, i, h);
					// Here x = cellWidth·i·_index + cellWidth·shift, and y = −cellHeight·h·_index.
					// For example, with 5 items in the small grid, the fourth item (i=0, h=1) gets
					// shift 0.5 and lands half a cell to the right of the column 0 position, one
					// scaled row down.
					reward.transform.localPosition = new Vector2(_grid.cellWidth * i * _index + _grid.cellWidth * _shiftCoeficсient, 
                                                                 _grid.cellHeight * h * -1 * _index);
					reward.transform.localScale = new Vector3(_index, _index, _index);

					var rewardItem = reward.GetComponent<RewardItem>();
					rewardItem.Count.text = item.Value.ToString();

					// The dictionary key is an item ID. Only a BonusComponent gives a texture and
					// a localized name; without one the item keeps the prefab's icon and name.
					var itemInfo = ItemDB.GetById(item.Key);
					var textureName = string.Empty;

					var itemComponent = itemInfo.GetComponent<BonusComponent>();
					if (itemComponent != null)
					{
						textureName = itemComponent.TextureName;
						rewardItem.Name.text = Localization.Get(itemComponent.BonusName);
					}
					else
					{
						Debug.LogWarning("We haven't bonus component on this item");
					}

					if (!string.IsNullOrEmpty(textureName))
					{
						var atlas = AtlasList.GetAtlasByTextureName(textureName);
						// If no atlas is found, the sprite name is still set on the current atlas.
						if (atlas != null)
						{
							rewardItem.Icon.atlas = atlas;
						}

						rewardItem.Icon.spriteName = textureName;
					}
					else
					{
						Debug.LogWarning("Can't find texture on itemId " + item.Key);
					}
					
					i++;
					// The row wraps after column _maxItemsinGrid. For example, with the limit at
					// 2, the indices go 0,1,2 and then 0 on the next row.
					if (i > _maxItemsinGrid)
					{
						i = 0;
						h++;
					}
				}
			}
		}

		/// <summary>
		/// This sets the shift for the first slot of specific short or uneven rows. For 3 items the
		/// layout is 2+1, and the lone second-row item shifts 0.5. For 5 items it is 3+2, and row 1
		/// shifts 0.5. For 8 items it is 3+3+2, and row 2 shifts 0.5. For 7 items it is 3+3+1: row
		/// 0 shifts 0.5, row 1 shifts 1 and row 2 shifts 0.5. Every other slot keeps the current
		/// value.
		/// </summary>
		private void ChangeToCustomCoeficcient(int bonusListCount, int column, int row)
		{
			if (bonusListCount == 8 && column == 0 && row == 2)
			{
				_shiftCoeficсient = 0.5f;
				return;
			}
			if (bonusListCount == 5 && column == 0 && row == 1)
			{
				_shiftCoeficсient = 0.5f;
				return;
			}
			if (bonusListCount == 3 && column == 0 && row == 1)
			{
				_shiftCoeficсient = 0.5f;
				return;
			}

			if (bonusListCount == 7 && column == 0)
			{
				if (row == 2 || row == 0)
				{
					_shiftCoeficсient = 0.5f;
					return;
				}
			}

			// This is reached for 7 items only when row is 1, because rows 0 and 2 already
			// returned above.
			if (bonusListCount == 7 && column == 0 && row == 1)
			{
				_shiftCoeficсient = 1;
				return;
			}
		}

		/// <summary>
		/// This picks the grid and scale from the item count. Only the 3–4 range lowers the row
		/// limit, to two per row.
		/// </summary>
		private void SetCustomParam(int bonusListCount)
		{
			if (bonusListCount > 6 && bonusListCount< 10)
			{
				_index = TwoSmallIndex;
				_grid = _twoSmallGrid;
				return;
			}

			if (bonusListCount > 4 && bonusListCount < 7)
			{
				_index = SmallIndex;
				_grid = _smallGrid;
				return;
			}

			if (bonusListCount > 2 && bonusListCount < 5)
			{
				_index = MediumIndex;
				_grid = _mediumGrid;
				_maxItemsinGrid = 1;
				return;
			}

			if (bonusListCount == 2)
			{
				_index = LargeIndex;
				_grid = _largeGrid;
				return;
			}

			if (bonusListCount == 1)
			{
				_index = SuperLargeIndex;
				_grid = _superLargeGrid;
				return;
			}
			else Debug.LogWarning("reward count must be from 1 to 9 ");
		}

		private void RebuildGrid(UIGrid grid)
		{
			// Destroy is deferred until the end of the frame, so childCount stays steady while
			// this loop runs.
			for (int i = 0; i < grid.transform.childCount; i++)
				Destroy(grid.transform.GetChild(i).gameObject);
		}
	}
}
