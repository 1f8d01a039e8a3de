/*
 * Highlight strategy names with explicit values from 0 to 15; 10 is unassigned, so ParkUnlock (9)
 * is followed by MagicRain (11).
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public enum StrategyName
    {
        FirstDialog = 0,
        FirstRun = 1,
        MobileQuestEnter = 2,
        InventoryEnter = 3,
        PhotoButton = 4,
        MobileMessagesEnter = 5,
        MobileDailyQestEnter = 6,
        FamiliarpediaAfterFirstShot = 7,
        BuyCameraChargeInShop = 8,
        ParkUnlock = 9,
        
        MagicRain = 11,

        AtticGirlsChoose = 12,

        CityTeleport = 13,

        AtticCustomization = 14,
        MagicGreen = 15,
    }
}
