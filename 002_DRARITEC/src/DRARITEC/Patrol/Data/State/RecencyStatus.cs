namespace DRARITEC.Patrol.Data.State
{
	/// <summary>
	/// New is 0, so an unset status reads as New; values are implicit.
	/// </summary>
	public enum RecencyStatus
	{
		New,			// New
		Important,		// Important
		Readed,			// Readed
		Collected,		// Collected
		CollectedAndReaded,  //Readed 
	}
}
