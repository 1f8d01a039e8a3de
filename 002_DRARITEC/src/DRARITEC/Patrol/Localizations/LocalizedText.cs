/*
 * Holds the string keys passed to the localization lookup. Each value must appear, spelled
 * exactly, as a key in every language table of the Localization JSON. Lookups are exact,
 * case-sensitive dictionary matches, and a missing key only logs an error and returns an empty
 * string, so a typo shows up as blank text rather than a crash. Every value starts with
 * SCRIPTABLE_TEXTDB_TEXT_ and mostly ends with the field name in upper case, e.g. Tooltip maps to
 * ..._TOOLTIP. Because these are const, their values are compiled into each caller, and changing
 * one requires rebuilding the code that uses it.
 */
namespace DRARITEC.Patrol.Localizations
{
    /// <summary>
    /// Class with localization text IDs.
    /// </summary>
    public class LocalizedText
    {
        /// <summary>
        /// Text for tooltip.
        /// </summary>
        public const string Tooltip = "SCRIPTABLE_TEXTDB_TEXT_TOOLTIP";

        /// <summary>
        /// Day.
        /// </summary>
        public const string Day = "SCRIPTABLE_TEXTDB_TEXT_DAY";

        /// <summary>
        /// Hour.
        /// </summary>
        public const string Hour = "SCRIPTABLE_TEXTDB_TEXT_HOUR";

        /// <summary>
        /// Minute.
        /// </summary>
        public const string Minute = "SCRIPTABLE_TEXTDB_TEXT_MINUTE";

        /// <summary>
        /// Second.
        /// </summary>
        public const string Second = "SCRIPTABLE_TEXTDB_TEXT_SECOND";

        /// <summary>
        /// Пытается улучшить здание, которое уже улучшается.
        /// </summary>
        public const string Alert_UpgradeInProgress = "SCRIPTABLE_TEXTDB_TEXT_ALERT_UPGRADEINPROGRESS";

        /// <summary>
        /// Мало монет на покупку.
        /// </summary>
        public const string Alert_LowCoins = "SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWCOINS";

        /// <summary>
        /// Мало гемов.
        /// </summary>
        public const string Alert_LowGems = "SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWGEMS";

        /// <summary>
        /// Алерт о том, сколько гемов будет стоить отконить
        /// </summary>
        public const string Alert_Skip = "SCRIPTABLE_TEXTDB_TEXT_ALERT_SKIP";

        /// <summary>
        /// Алерт о том, сколько гемов будет стоить сделать запрос
        /// </summary>
        public const string Alert_SpendGems = "SCRIPTABLE_TEXTDB_TEXT_ALERT_SPENDGEMS";

        /// <summary>
        /// Потратить все монеты.
        /// </summary>
        public const string Alert_SpendAllCoins = "SCRIPTABLE_TEXTDB_TEXT_ALERT_SPENDALLCOINS";

        /// <summary>
        /// Интернет недоступен
        /// </summary>
        public const string Alert_NoConnection = "SCRIPTABLE_TEXTDB_TEXT_ALERT_NOCONNECTION";

        /// <summary>
        /// Вк алерт про группу.
        /// </summary>
        public const string Alert_VKGroupSuccess = "SCRIPTABLE_TEXTDB_TEXT_ALERT_VKGROUPSUCCESS";

        /// <summary>
        /// This key is separate from the success key above, and each needs its own entry in every
        /// language table.
        /// </summary>
        public const string Alert_VKGroupFailure = "SCRIPTABLE_TEXTDB_TEXT_ALERT_VKGROUPFAILURE";

        /// <summary>
        /// Требуется вход в вк
        /// </summary>
        public const string Alert_VKEnterFailure = "SCRIPTABLE_TEXTDB_TEXT_ALERT_VKENTERFAILURE";

        /// <summary>
        /// Да.
        /// </summary>
        public const string Yes = "SCRIPTABLE_TEXTDB_TEXT_YES";

        /// <summary>
        /// Нет.
        /// </summary>
        public const string No = "SCRIPTABLE_TEXTDB_TEXT_NO";

        /// <summary>
        /// Войти в локацию.
        /// </summary>
        public const string EnterLocation = "SCRIPTABLE_TEXTDB_TEXT_ENTERLOCATION";

        /// <summary>
        /// Отмена.
        /// </summary>
        public const string Cancel = "SCRIPTABLE_TEXTDB_TEXT_CANCEL";

        /// <summary>
        /// В магазин.
        /// </summary>
        public const string ToShop = "SCRIPTABLE_TEXTDB_TEXT_TOSHOP";

        /// <summary>
        /// Продать.
        /// </summary>
        public const string Sell = "SCRIPTABLE_TEXTDB_TEXT_SELL";

        /// <summary>
        /// Доходы.
        /// </summary>
        public const string ToBank = "SCRIPTABLE_TEXTDB_TEXT_TOBANK";

        /// <summary>
        /// Выйти из игры.
        /// </summary>
        public const string QuitGame = "SCRIPTABLE_TEXTDB_TEXT_QUITGAME";

        /// <summary>
        /// OK
        /// </summary>
        public const string OK = "SCRIPTABLE_TEXTDB_TEXT_OK";

        /// <summary>
        /// To Buy (from shop/bank)
        /// </summary>
        public const string Buy = "SCRIPTABLE_TEXTDB_TEXT_BUY";

        /// <summary>
        /// From here on many constants have no summary, so the string value is the only contract.
        /// Renaming a field does not affect lookups, but changing a value breaks them until the
        /// JSON keys are renamed to match.
        /// </summary>
        public const string NoStorage = "SCRIPTABLE_TEXTDB_TEXT_NOSTORAGE";

        public const string SellQuestItem = "SCRIPTABLE_TEXTDB_TEXT_SELLQUESTITEM";

        public const string LowCharges = "SCRIPTABLE_TEXTDB_TEXT_LOWCHARGES";

        public const string LowToolLevel = "SCRIPTABLE_TEXTDB_TEXT_LOWTOOLLEVEL";

        /// <summary>
        /// Selling and Buying are different keys from Sell and Buy above, since the value suffixes
        /// differ (SELLING vs SELL), so each needs its own translation.
        /// </summary>
        public const string Selling = "SCRIPTABLE_TEXTDB_TEXT_SELLING";

        public const string Buying = "SCRIPTABLE_TEXTDB_TEXT_BUYING";

        public const string ConnectionRequired = "SCRIPTABLE_TEXTDB_TEXT_CONNECTIONREQUIRED";

        public const string GoodsRestorationSuccess = "SCRIPTABLE_TEXTDB_TEXT_GOODSRESTORATIONSUCCESS";

        public const string GoodsRestorationFailure = "SCRIPTABLE_TEXTDB_TEXT_GOODSRESTORATIONFAILURE";

        public const string InvitationSentSuccess = "SCRIPTABLE_TEXTDB_TEXT_INVITATIONSENTSUCCESS";

        public const string InvitationSentFailure = "SCRIPTABLE_TEXTDB_TEXT_INVITATIONSENTFAILURE";

        public const string FunctionUnavailable = "SCRIPTABLE_TEXTDB_TEXT_FUNCTIONUNAVAILABLE";

        /// <summary>
        /// BuyFor and SellFor are likewise keys of their own, not built from Buy or Sell.
        /// </summary>
        public const string BuyFor = "SCRIPTABLE_TEXTDB_TEXT_BUYFOR";

        public const string SellFor = "SCRIPTABLE_TEXTDB_TEXT_SELLFOR";

        public const string HowManyToBuy = "SCRIPTABLE_TEXTDB_TEXT_HOWMANYTOBUY";

        public const string HowManyToSell = "SCRIPTABLE_TEXTDB_TEXT_HOWMANYTOSELL";

        /// <summary>
        /// В городе
        /// </summary>
        public const string InCity = "SCRIPTABLE_TEXTDB_TEXT_INCITY";

        /// <summary>
        /// В парке
        /// </summary>
        public const string InPark = "SCRIPTABLE_TEXTDB_TEXT_INPARK";

        /// <summary>
        /// В лесу
        /// </summary>
        public const string InForest = "SCRIPTABLE_TEXTDB_TEXT_INFOREST";

        /// <summary>
        /// Около одно дерева
        /// </summary>
        public const string NearTrees = "SCRIPTABLE_TEXTDB_TEXT_NEARTREES";

        /// <summary>
        /// Около 1-3 кустов
        /// </summary>
        public const string NearBushes = "SCRIPTABLE_TEXTDB_TEXT_NEARBUSHES";

        /// <summary>
        /// Около 3+ остков
        /// </summary>
        public const string NearUrban = "SCRIPTABLE_TEXTDB_TEXT_NEARURBAN";

        /// <summary>
        /// В открытой местности
        /// </summary>
        public const string OpenField = "SCRIPTABLE_TEXTDB_TEXT_OPENFIELD";


        /// <summary>
        /// The abonement and subscription constants are four distinct keys; no lookup falls back
        /// from one to another.
        /// </summary>
        public const string AbonementAlreadyBought = "SCRIPTABLE_TEXTDB_TEXT_ABONEMENTALREADYBOUGHT";
        public const string AbonementNotAvailable = "SCRIPTABLE_TEXTDB_TEXT_ABONEMENTNOTAVAILABLE";
        public const string SubscriptionAlreadyBought = "SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONALREADYBOUGHT";
        public const string SubscriptionNotAvailable = "SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONNOTAVAILABLE";
        public const string BuyingFailure = "SCRIPTABLE_TEXTDB_TEXT_BUYINGFAILURE";

        /// <summary>
        /// These three values are the same literals that PlayerTeleporter passes to
        /// Localization.Get for its alert text. That class spells them out rather than using these
        /// fields, so renaming a value here would not update that call. They are also separate from
        /// InCity/InPark/InForest and from the CollectableLocation keys.
        /// </summary>
        public const string City = "SCRIPTABLE_TEXTDB_TEXT_CITY";
        public const string Park = "SCRIPTABLE_TEXTDB_TEXT_PARK";
        public const string Forest = "SCRIPTABLE_TEXTDB_TEXT_FOREST";


        /// <summary>
        /// Nine keys in three sets of Alert, Text and Ok: one base set and the Warn1 and Warn2
        /// sets. Each set needs all three entries in every language.
        /// </summary>
        public const string AskForPermissionsStorageAlert = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEALERT";
        public const string AskForPermissionsStorageText = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGETEXT";
        public const string AskForPermissionsStorageOk = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEOK";
        public const string AskForPermissionsStorageWarn1Alert = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN1ALERT";
        public const string AskForPermissionsStorageWarn1Text = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN1TEXT";
        public const string AskForPermissionsStorageWarn1Ok = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN1OK";
        public const string AskForPermissionsStorageWarn2Alert = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN2ALERT";
        public const string AskForPermissionsStorageWarn2Text = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN2TEXT";
        public const string AskForPermissionsStorageWarn2Ok = "SCRIPTABLE_TEXTDB_TEXT_ASKFORPERMISSIONSSTORAGEWARN2OK";

        /// <summary>
        /// Three more independent keys; none is derived from another.
        /// </summary>
        public const string AdsBillboardAskForSdCardRead = "SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDASKFORSDCARDREAD";
        public const string AdsBillboardWaitForVideoLoad = "SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDWAITFORVIDEOLOAD";
        public const string AdsBillboardFuncUnavailable = "SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDFUNCUNAVAILABLE";

        /// <summary>
        /// The value's suffix is kept exactly as written; any spelling change must be made in the
        /// JSON keys too.
        /// </summary>
        public const string RequestPermissionForAds_VideoRewardLos = "SCRIPTABLE_TEXTDB_TEXT_REQUESTPERMISSIONFORADS_VIDEOREWARDLOS";

        public const string BankViewPerDay = "SCRIPTABLE_TEXTDB_TEXT_BANKVIEWPERDAY";
        public const string BankViewOfDays = "SCRIPTABLE_TEXTDB_TEXT_BANKVIEWOFDAYS";
        public const string BankViewTempUnavailable = "SCRIPTABLE_TEXTDB_TEXT_BANKVIEWTEMPUNAVAILABLE";

        /// <summary>
        /// Each value here follows the field name with the underscore kept where the name has one,
        /// e.g. SubscriptionPurchaseView_SubscriptionAbonement maps to
        /// ..._SUBSCRIPTIONPURCHASEVIEW_SUBSCRIPTIONABONEMENT.
        /// </summary>
        public const string SubscriptionPurchaseMediatorBuyFailed = "SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED";
        public const string SubscriptionPurchaseView_SubscriptionAbonement = "SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEVIEW_SUBSCRIPTIONABONEMENT";
        public const string SubscriptionPurchaseView_SubscribitionPodpiska = "SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEVIEW_SUBSCRIBITIONPODPISKA";

        /// <summary>
        /// The collectable keys put extra underscores between segments that the field names run
        /// together (COLLECTABLE_LIGHTCYCLE_DAY for CollectableLightCycleDay), so take keys from
        /// the values, not the names. They come in four groups: light cycle, weather, biome and
        /// location.
        /// </summary>
        public const string CollectableLightCycleDay = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_DAY";
        public const string CollectableLightCycleNight = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_NIGHT";
        public const string CollectableLightCycleAny = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_ANY";
        public const string CollectableWeatherClear = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_CLEAR";
        public const string CollectableWeatherRain = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_RAIN";
        public const string CollectableWeatherAny = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_ANY";
        public const string CollectableBiomeGrass = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_GRASS";
        public const string CollectableBiomeUrban = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_URBAN";
        public const string CollectableBiomeNature = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_NATURE";
        public const string CollectableBiomeWater = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_WATER";
        public const string CollectableLocationCity = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_CITY";
        public const string CollectableLocationPark = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_PARK";
        public const string CollectableLocationForest = "SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_FOREST";
        /// <summary>
        /// The suffix of this value does not spell out the field name, so search the JSON by the
        /// value string.
        /// </summary>
        public const string HSSpawnMagicTutorMagicTutorialMashaBeforeCast = "SCRIPTABLE_TEXTDB_TEXT_HSSPAWNMAGICTUTORMAGICTUTORIALVARYABEFORECAST";
    }
}
