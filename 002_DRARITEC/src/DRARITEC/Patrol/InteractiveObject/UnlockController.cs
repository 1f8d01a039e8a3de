/*
 * Opens the unlock panel for an interactive object, passing its unlock ID as an int through the
 * GUI root's IntTemp field, which is set before Show is called.
 */
using DRARITEC.Patrol.UI;

namespace DRARITEC.Patrol.InteractiveObject
{
	public class UnlockController : IInteractiveObjectController
	{
		private IGuiRoot _guiRoot;

		private InteractiveObjectsDB _interactiveObjectsDB;

		public UnlockController(IGuiRoot guiRoot, InteractiveObjectsDB interactiveObjectsDB)
		{
			this._guiRoot = guiRoot;
			this._interactiveObjectsDB = interactiveObjectsDB;
		}

		public void PlayDefaultBehaviour(InteractiveObjectID id)
		{
			this._guiRoot.IntTemp = (int)this._interactiveObjectsDB.GetUnlockID(id);
			this._guiRoot.Show(GuiPanelID.Unlock);
		}
	}
}
