/*
 * Serializable inspector data that pairs a currency type with a float exchange rate, exposed as
 * RateToHard through read-only properties.
 */
using UnityEngine;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Data.Definition {
	[global::System.Serializable]
	public class CurrencyExchangeRateDefinition {
        #region Properties
	    public CurrencyType CurrencyType { get { return _currencyType; } }
        public float RateToHard { get { return _rateToHard; } }
	    #endregion

	    [SerializeField] private CurrencyType _currencyType;
        [SerializeField] private float _rateToHard;
	}
}
