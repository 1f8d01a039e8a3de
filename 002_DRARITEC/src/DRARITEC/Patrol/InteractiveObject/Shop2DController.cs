/*
 * Opens the 2D shop panel for an interactive object, passing its string 2D shop ID through the GUI
 * root's StringTemp field, which is set before Show is called.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	
	using DRARITEC.Patrol.UI;
	using global::System;
	using global::System.Linq;
	
	public class Shop2DController : IInteractiveObjectController
	{
		private IGuiRoot _guiRoot;

		private InteractiveObjectsDB _interactiveObjectsDB;	

		public Shop2DController(IGuiRoot guiRoot, InteractiveObjectsDB interactiveObjectsDB)
		{
			this._guiRoot = guiRoot;
			this._interactiveObjectsDB = interactiveObjectsDB;
		}

		public void PlayDefaultBehaviour(InteractiveObjectID id)
		{
			this._guiRoot.StringTemp = this._interactiveObjectsDB.GetShop2DID(id);
			this._guiRoot.Show(GuiPanelID.Shop2D);
		}
	}
}
