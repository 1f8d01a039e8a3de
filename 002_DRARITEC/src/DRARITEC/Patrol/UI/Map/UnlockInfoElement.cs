/*
 * Fills one unlock entry on the map. It switches between the finished and unfinished variants,
 * sets the localized name on both labels, and fills fixed pools of collectable and grade slots
 * from the data arrays. Slots beyond the data are hidden, and each category's star marker is shown
 * as passed in.
 */
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
	public class UnlockInfoElement : MonoBehaviour
	{
		[SerializeField] private UILabel _unlockName;
		[SerializeField] private UILabel _unlockNameDisableView;
		[SerializeField] private UIGrid _familiarGrid;
		[SerializeField] private CollectableUnlockObject[] _familiars;
		[SerializeField] private UIGrid _plantsGrid;
		[SerializeField] private CollectableUnlockObject[] _plants;
		[SerializeField] private GradeUnlockObject[] _grades;
		[SerializeField] private GameObject _familiarStar;
		[SerializeField] private GameObject _plantsStar;
		[SerializeField] private GameObject _gradesStar;
		[SerializeField] private GameObject _enabledUnlock;
		[SerializeField] private GameObject _disabledUnlock;

		public void SetView(AtlasList atlasList, string unlockName, CollectableUnlockObjectData[] familiars, CollectableUnlockObjectData[] plants,
			CollectableUnlockObjectData[] grades, bool familiarStar, bool plantsStar, bool gradesStar, bool unlockFinished)
		{
			this._enabledUnlock.SetActive(unlockFinished);
			this._disabledUnlock.SetActive(!unlockFinished);
			this._unlockName.text = Localization.Get(unlockName);
			this._unlockNameDisableView.text = Localization.Get(unlockName);
			// Data beyond the slot count is ignored. With 3 slots and 2 familiars, slots 0 and 1
			// are filled and slot 2 is hidden.
			for(int i = 0; i < this._familiars.Length; i++)
			{
				if (familiars.Length > i)
				{
					this._familiars[i].gameObject.SetActive(true);
					this._familiars[i].SetView(atlasList, familiars[i].SpriteName, familiars[i].BackgroundColor, familiars[i].Done);
				}
				else
				{
					this._familiars[i].gameObject.SetActive(false);
				}
			}
			for(int i = 0; i < this._plants.Length; i++)
			{
				if (plants.Length > i)
				{
					this._plants[i].gameObject.SetActive(true);
					this._plants[i].SetView(atlasList, plants[i].SpriteName, plants[i].BackgroundColor, plants[i].Done);
				}
				else
				{
					this._plants[i].gameObject.SetActive(false);
				}
			}
			// Grades use one slot group per count, and only the group at index grades.Length - 1
			// stays visible, so 3 grades show _grades[2]. With no grades, every group is hidden.
			for(int i = 0; i < this._grades.Length; i++)
			{
				this._grades[i].gameObject.SetActive(i == grades.Length - 1);
			}
			// Fills the visible group's sub-slots in order, so that group must hold at least
			// grades.Length entries.
			for(int i = 0; i < grades.Length; i++)
			{
				this._grades[grades.Length - 1]._grades[i].SetView(atlasList, grades[i].SpriteName, grades[i].BackgroundColor, grades[i].Done);
			}
			this._familiarStar.SetActive(familiarStar);
			this._plantsStar.SetActive(plantsStar);
			this._gradesStar.SetActive(gradesStar);
		}
	}
}
