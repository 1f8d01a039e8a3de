using System;
using DRARITEC.GeoTime;
using Object = UnityEngine.Object;

namespace DRARITEC.Patrol.TimeManagement
{
    /// <summary>
    /// Reads UTC from DraritecUnbiasedTime and never raises OnOffsetChange; ListenApplication does
    /// nothing.
    /// </summary>
    internal class CurrentTimeProvider : ICurrentTimeProvider
	{
		public event Action<long> OnOffsetChange = delegate { };

		public DateTime CurrentTimeUtc
		{
			get { return DraritecUnbiasedTime.Instance.Now(); }
		}

		public void ListenApplication(AppListener appListener)
		{
		}
    }
}
