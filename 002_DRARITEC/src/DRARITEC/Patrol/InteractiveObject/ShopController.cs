/*
 * Handles an interaction with a shop by mapping the interactive-object ID to a shop ID and
 * entering that shop through the shops manager, passing false as its second argument.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;

	using DRARITEC.Patrol.Data;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.Data.Managers;
	using DRARITEC.Patrol.System;

	public class ShopController : IInteractiveObjectController
	{
		private ShopsManager _shopsManager;

		private InteractiveObjectsDB _interactiveObjectsDB;	

		public ShopController(ShopsManager shopsManager, InteractiveObjectsDB interactiveObjectsDB)
		{
			this._shopsManager = shopsManager;
			this._interactiveObjectsDB = interactiveObjectsDB;
		}

		public void PlayDefaultBehaviour(InteractiveObjectID id)
		{
			this._shopsManager.EnterShop(this._interactiveObjectsDB.GetShopID(id), false);
		}
	}
}
