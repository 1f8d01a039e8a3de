/*
 * Holds the soft and hard currency amounts as data-contract members; IsRequired makes
 * deserialization fail when either one is absent.
 */
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [DataContract]
    public class CurrencyState
    {
        public CurrencyState()
        {
        }

        [DataMember( IsRequired = true )]
        public int CurrencySoft 
        {
            get;
            set;
        }

        [DataMember( IsRequired = true )]
        public int CurrencyHard 
        {
            get;
            set;
        }
    }
}
