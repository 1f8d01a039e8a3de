namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Declared out of numeric order, with values 0 to 5 all in use.
    /// </summary>
    public enum DailyActivity
    {
        // Order by activity complexity. Please do not use indices 6, 7, 8, 9.
        PhotoFamiliar  = 2,
        CutThePlant    = 3,
        FindFairyItems = 4,

		BuyItem    = 0,
		LikeAttic  = 1,
		WatchAds   = 5,
	}
}
