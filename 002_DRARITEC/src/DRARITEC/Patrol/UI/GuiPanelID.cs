/*
 * Panel identifiers with explicit values from Hud 0 to CollectableInfo 29, leaving 6, 13 and 19
 * unassigned; because every value is explicit, members can be reordered or inserted without
 * renumbering the others.
 */
namespace DRARITEC.Patrol.UI
{
    public enum GuiPanelID
    {
        Hud = 0,
        Mobile = 1,
        CutPlant = 2,
        Warning = 3,
        ShopTransaction = 4,
        Familiarpedia = 5,
        Inventory = 7,
        Shop2D = 8,
        Unlock = 9,
        LocationUpgrade = 10,
        PhotoSliderbar = 11,
        Debug = 12,
        Dialogue = 14,
        Bank = 15,
        Offer = 16,
        Fader = 17,
        GameInput = 18,
        ChoosePanel = 20,
        HardShop = 21,
        AtticCustomization = 22,
        AuthorizeVk = 23,
        Reward = 24,
        MentorView = 25,
        Loader = 26,
        SubscriptionPurchase = 27,
        UserRating = 28,
        CollectableInfo = 29,
    }
}
