/*
 * GUI control identifiers, all numbered implicitly from 0 to 17 in declared order, so inserting a
 * member renumbers every member after it.
 */
namespace DRARITEC.Patrol.UI
{
    public enum GuiControlID
    {
        FamiliarpediaButton,
        InventoryButton,
        MobileButton,
        LowCameraChargesNotification,
        LowSickleChargesNotification,
        MagicControl,
        MessagesButton,
        QuestsButton,
        DailyQuestsButton,
        MapButton,
        DebugControls,
        SkipTutorialButton,
        OfferButton,
        GirlsAtticSelection,
        AtticCustomization,
        AtticUpgrade,
        BlueMagicButtonInMagicPanel,
        RedMagicButtonInMagicPanel,
    }
}
