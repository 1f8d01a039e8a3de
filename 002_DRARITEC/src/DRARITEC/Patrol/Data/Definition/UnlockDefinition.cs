using System;

namespace DRARITEC.Patrol.Data.Definition
{
	/// <summary>
	/// Each member but Nothing is one bit and bits 0 to 18 are all taken, so a new member starts
	/// at 1 &lt;&lt; 19.
	/// </summary>
	[Flags]
    public enum UnlockID
    {
        Nothing = 0,
        UL_City = 1 << 0, // Локация город. Разблокируется за советы, которые идут в подарок к бандлу Локации Лес.

        UL_Attic = 1 << 16,

        UL_Forest = 1 << 3, // Локация лес. Разблокируется вместе с бандлом на 5 дольаров (доступно для платных пользоватлей)

        UL_City_ParkGate = 1 << 1, // Ворота в парк
        UL_City_SkatePark = 1 << 6,
        UL_City_Pier = 1 << 7,
        UL_City_Hut = 1 << 8,


        UL_Park_Labyrinth = 1 << 2,
        UL_Park_BridgeToForest = 1 << 5,
        UL_Park_Lookout = 1 << 13,
        UL_Park_Lighthouse = 1 << 14, //Маяк
        UL_Park_WatermanMansion = 1 << 15,//Особняк

        UL_Forest_BusStop = 1 << 4,
        UL_Forest_Swamp = 1 << 9,
        UL_Forest_Heart = 1 << 10,
        UL_Forest_HauntedHouse = 1 << 11,
        UL_Forest_EntangledTree = 1 << 12,
        UL_Forest_BigDryTree = 1 << 17,

        EveryLocation = 1 << 18,
    }

    /// <summary>
    /// Состояние расширения
    /// </summary>
    public enum UnlockState
    {
        /// <summary>
        /// Same numbers as LocationUpgradeState, but member 0 is Available rather than Ready, and
        /// it is the default.
        /// </summary>
        Available = 0,
        InProgress = 1,
        Finished = 2,
        Complete = 3,
    }
}
