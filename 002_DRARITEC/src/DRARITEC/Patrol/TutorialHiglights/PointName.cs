/*
 * Names of tutorial highlight points, numbered implicitly except PhoneMap = 12 and MagicMenu = 19,
 * so the values 11, 17 and 18 belong to no name.
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public enum PointName 
    {
        // Tutorial
        Empty, // пустая подсветка

        // hud phone
        HudPhone,

        // phone mobile
        PhoneQuests,
        DialogContinuePc,

        PhoneClose,

        PhoneMessages,

        HudInventory,

        // photo button
        PhotoButton,

        PhoneDailyQuests,
        HudFamilliarPedia,
        /// <summary>
        /// NoMoneyButtonOk is 10; adding two members above it would make it 12 and give it the same
        /// value as PhoneMap, which C# allows without warning.
        /// </summary>
        NoMoneyButtonOk,
        
        /// <summary>
        /// Set explicitly to 12; the four PhoneMap members after it are 13 to 16.
        /// </summary>
        PhoneMap = 12,
        PhoneMapParkItem,
        PhoneMapUpgradeOk,
        PhoneMapUpgradeClose,
        PhoneMapParkLock,

        /// <summary>
        /// Set explicitly to 19; every later member counts on from here, up to MapCityTpButton at
        /// 55.
        /// </summary>
        MagicMenu = 19,

        MagicRainItem,

        InventoryClose,
        FamilliarPediaClose,

        PhoneFade,

        InventoryFade,

        ReceivedItemsOk,
        ReceivedItemsFade,

        PhotoWindowOpenEvent,

        FamilliarPediaFade,

        ShopCountWindowSlider,
        ShopCountWindowOk,
        ShopCountWindowCancel,

        AtticGirlsSelection,

        UnlockStartButton,

        PhoneMapCityItem,
        PhoneMapCityTp,

        PhoneBackInMessages,
        PhoneBackInQuests,
        PhoneBackInDailyQuests,

        InventoryBankButton,

        AlertOkButton,
        AlertCancelButton,

        UnlockBoostButton,
        UnlockCompleteButton,

        PhoneBankButton,

        InputZoneTo3D,

        AtticCustomizationEnterButton,

        AtticTutorialFrame3d,
        AtticFrameInStorageTutor,
        AtticStoragePhotoPackToSelect,
        AtticStorageConcretePhotoToSelect,

        AtticCustomizationApplyChangesButton,
        ShopExitButton,

        MagicGreenItem,

        HudMapButton,
        
        // Map gui
        MapCityTpButton
    }
}
