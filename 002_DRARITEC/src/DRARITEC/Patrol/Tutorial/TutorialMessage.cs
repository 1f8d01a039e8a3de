/*
 * Tutorial message identifiers with no explicit values, so FirstPhoto is 0 and each member is one
 * higher than the one before; inserting a member shifts every later number.
 */
namespace DRARITEC.Patrol.Tutorial
{
    public enum TutorialMessage
    {
        FirstPhoto,
        ParkUnlock,
        ParkUnlockConfirm,
        FirstRun,
        QuestLogOpened,
        InventoryOpened,
        PediaOpened,
        ShopEntered,
        ShopCountSelect,
        GirlsInAtticChange,
        MessagesOpened,
        DailyQuestOpened,

        /// <summary>
        /// This member is 12, and the attic customization messages below it run from 13 to 19.
        /// </summary>
        ParkUnlockBoost,

        AtticCustomsPressCustButton,
        AtticCustomsPress3dFrame,
        AtticCustomsPressConcreteFrameInStorage,
        AtticCustomsPressConcretePhotoStack,
        AtticCustomsPressConcretePhotoItem,
        AtticCustomsApplyChanges,
        AtticCustomizationEndTip,
        
    }
}
