/*
 * Holds the soft and hard currency balances in the saved CurrencyState and guards changes to them.
 * Gains and spends must be positive, and spends must not exceed the balance. Each accepted change
 * raises DataUpdated, and spends also raise OnSpendCurrency afterwards.
 */
using System;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
	public sealed class CurrencyModel : IDependent
	{
		[Dependency]
		public ISaveController SaveController { private get; set; }

		private CurrencyState _currencyState;

		public event Action<CurrencyType> DataUpdated = (currencyType) => { };
		public event Action<CurrencyType> OnSpendCurrency = (currencyType) => { };

		public void OnInjected()
		{
			_currencyState = SaveController.GameState.CurrencyState;
		}

		public int GetCurrentCurrency(CurrencyType currencyType)
		{
			switch (currencyType)
			{
				case CurrencyType.Soft:
					return _currencyState.CurrencySoft;
				case CurrencyType.Hard:
					return _currencyState.CurrencyHard;
				default:
					// Any other currency type reads as zero and, in the check below, as never
					// affordable.
					return 0;
			}
		}

		public bool CheckIfHasEnoughCurrency(int quantity, CurrencyType currencyType)
		{
			switch (currencyType)
			{
				case CurrencyType.Soft:
					return _currencyState.CurrencySoft >= quantity;
				case CurrencyType.Hard:
					return _currencyState.CurrencyHard >= quantity;
				default:
					return false;
			}
		}

		public void GainCurrency(int quantity, CurrencyType currencyType)
		{
			if (quantity > 0)
			{
				switch (currencyType)
				{
					case CurrencyType.Soft:
						_currencyState.CurrencySoft += quantity;
						break;
					case CurrencyType.Hard:
						_currencyState.CurrencyHard += quantity;
						break;
				}
				// Raised even for a type matched by no case, where no balance changed.
				DataUpdated(currencyType);
			}
			else
			{
				Debug.LogError("Can't gain 0 or less currency of type " + currencyType);
			}
		}

		public void SpendCurrency(int quantity, CurrencyType currencyType)
		{
			if (quantity > 0)
			{
				// Spending the whole balance is allowed: with 30 soft, spending 30 leaves 0.
				if (CheckIfHasEnoughCurrency(quantity, currencyType))
				{
					switch (currencyType)
					{
						case CurrencyType.Soft:
							_currencyState.CurrencySoft -= quantity;
							break;
						case CurrencyType.Hard:
							_currencyState.CurrencyHard -= quantity;
							break;
					}
					// DataUpdated fires before OnSpendCurrency, so listeners of the second see the
					// new balance.
					DataUpdated(currencyType);
					OnSpendCurrency(currencyType);
				}
				else
				{
					Debug.LogError("Can't spend more currency of type " + currencyType + " than is available!");
				}
			}
			else
			{
				Debug.LogError("Can't spend 0 or less currency of type " + currencyType);
			}
		}

		public bool CheckIfShowAlert(int quantity, CurrencyType currencyType)
		{
			// True only for soft currency when quantity equals the balance exactly, e.g. 50
			// against a balance of 50, but not 40.
			return currencyType == CurrencyType.Soft && quantity == _currencyState.CurrencySoft;
		}
	}
}
