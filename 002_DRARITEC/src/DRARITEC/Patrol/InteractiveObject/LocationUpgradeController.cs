/*
 * Opens the location upgrade panel for an interactive object, passing its location upgrade ID as
 * an int through the GUI root's IntTemp field, which is set before Show is called.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using DRARITEC.Patrol.UI;

	public class LocationUpgradeController : IInteractiveObjectController
	{
		private IGuiRoot _guiRoot;

		private InteractiveObjectsDB _interactiveObjectsDB;

		public LocationUpgradeController(IGuiRoot guiRoot, InteractiveObjectsDB interactiveObjectsDB)
		{
			this._guiRoot = guiRoot;
			this._interactiveObjectsDB = interactiveObjectsDB;
		}

		public void PlayDefaultBehaviour(InteractiveObjectID id)
		{
			this._guiRoot.IntTemp = (int)this._interactiveObjectsDB.GetLocationUpgradeID(id);
			this._guiRoot.Show(GuiPanelID.LocationUpgrade);
		}
	}
}
