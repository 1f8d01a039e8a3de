/*
 * Records when each store item was bought, keyed by store ID, in the dictionary taken from the
 * saved game state at injection; calls made before OnInjected find it null.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
	public class BankModel : IDependent
	{
		[Dependency]
		public ISaveController SaveController { private get; set; }

		private Dictionary <string, DateTime> _bankBuyList;

		/// <summary>
		/// A repeat purchase overwrites the earlier date rather than adding a second entry.
		/// </summary>
		public void SetBankItemDate(string storeId, DateTime now)
		{
			if (_bankBuyList.ContainsKey(storeId)) {
				_bankBuyList[storeId] = now;
			}
			else {
				_bankBuyList.Add(storeId, now);
			}
		}

		public bool IsItemWereBought(string storeId)
		{
			return _bankBuyList.ContainsKey(storeId);
		}

		public bool TryGetPurchaseDate(string storeId, out DateTime purchaseDate)
		{
			return _bankBuyList.TryGetValue(storeId, out purchaseDate);
		}

		public void OnInjected()
		{
			_bankBuyList = SaveController.GameState.BankBuyDate;
		}
	}
}
