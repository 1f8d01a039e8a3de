/*
 * Builds the unlocks panel for a location. SetView localizes the name and shows how many unlocks
 * are enabled. For each visible slot it splits the unlock's collectible groups into familiars and
 * plants, maps its upgrades to grades, and passes them to an UnlockInfoElement. The back button
 * hides the panel.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
	/// <summary>
	/// Display data for one icon: its sprite, its background tint, and whether it is complete.
	/// </summary>
	public class CollectableUnlockObjectData
	{
		public string SpriteName;
		public Color BackgroundColor;
		public bool Done;
	}
	public class UnlocksInfoView : MonoBehaviour
	{
		public ActionUIButton BackButton;
		[SerializeField] private UnlockInfoElement[] _unlocks;
		[SerializeField] private UIGrid _grid;
		[SerializeField] private UILabel _locationName;
		[SerializeField] private Color _enabledColor;
		[SerializeField] private Color _disabledColor;
		[SerializeField] private UILabel _upgradeCounter;

		private void Awake()
		{
			this.BackButton.OnButtonClick += this.Hide;
		}

		public void SetView(string locationName, UnlockInfo[] unlocks, AtlasList atlasList)
		{
			this._locationName.text = Localization.Get(locationName);
			// Counts enabled unlocks against the total, so 2 enabled out of 5 gives (2/5).
			this._upgradeCounter.text = "(" + unlocks.Sum(x => x.IsEnabled ? 1 : 0) + "/" + unlocks.Length + ")";
			for (int i = 0; i < this._unlocks.Length; i++)
			{
				if (i < unlocks.Length)
				{
					this._unlocks[i].gameObject.SetActive(true);
					// Done items get _enabledColor and the rest get _disabledColor. Groups of any
					// other type are left out of both lists.
					var familiars = unlocks[i].UnlockObjects.Keys.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars)
						.Select(x => new CollectableUnlockObjectData()
						{
							SpriteName = x.GroupSprite,
							BackgroundColor = !unlocks[i].UnlockObjects[x] ? this._disabledColor : this._enabledColor,
							Done = unlocks[i].UnlockObjects[x]
						}).ToArray();
					var plants = unlocks[i].UnlockObjects.Keys.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
						.Select(x => new CollectableUnlockObjectData()
						{
							SpriteName = x.GroupSprite,
							BackgroundColor = !unlocks[i].UnlockObjects[x] ? this._disabledColor : this._enabledColor,
							Done = unlocks[i].UnlockObjects[x]
						}).ToArray();
					var grades = unlocks[i].Upgrades.Keys.Select(x => new CollectableUnlockObjectData()
					{
						SpriteName = x.TextureName,
						BackgroundColor = !unlocks[i].Upgrades[x] ? this._disabledColor : this._enabledColor,
						Done = unlocks[i].Upgrades[x]
					}).ToArray();
					// Each star is set when every item in its list is done. An empty list counts
					// as done, because All returns true for it.
					this._unlocks[i].SetView(atlasList, unlocks[i].UnlockName, familiars, plants, grades, familiars.All(x => x.Done),
						plants.All(x => x.Done), grades.All(x => x.Done), unlocks[i].IsEnabled);
				}
				else
				{
					this._unlocks[i].gameObject.SetActive(false);
				}
			}
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			this.BackButton.OnButtonClick -= this.Hide;
		}
	}
}
