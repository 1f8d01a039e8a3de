namespace DRARITEC.Patrol.UI
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Assets.Scripts.UI;
    using Data.Models;
    using DRARITEC.Patrol.System;
    using Items;
    using NGUI.AtlasGenerator;
    using Purchases;
    using TimeManagement;
    using Trade;
    using CurrencyType = Trade.CurrencyType;
    using UI.Loader;
    using UnityDI;
    using UnityEngine;
    using Warning;

    /// <summary>
    /// Class <see cref="OfferMediator"/> describes an offer showing mediator instance.
    /// </summary>
    public class OfferMediator : IGuiPanel
    {
        /// <summary>
        /// Instanced view of the offer mediator.
        /// </summary>
        private OfferView _instancedView;

        /// <summary>
        /// List of EventOffer received from the IInAppPurchases.
        /// </summary>
        private IEnumerable<EventOffer> _eventOffer;

        /// <summary>
        /// List of DiscountOffer received from the IInAppPurchases.
        /// </summary>
        private IEnumerable<DiscountOffer> _discountOffer;

        /// <summary>
        /// List of current PriceInfo.
        /// </summary>
        private IList<PriceInfo> _prices;

        /// <summary>
        /// Flag indicating that the purchase is in the process.
        /// </summary>
        private bool _purchaseInProgress;

        /// <summary>
        /// Current offer duration value.
        /// </summary>
        private float _currentOfferDuration;

        /// <summary>
        /// Current offer cooldown value.
        /// </summary>
        private float _currentCoolDownDuration;

        /// <summary>
        /// <see cref="StartShowOfferHUD"/> invowkes when the HUD panel need to be show.
        /// </summary>
        public event Action<string, string, DateTime, DateTime> StartShowOfferHUD = (x, y, z, w) => { };

        /// <summary>
        /// <see cref="OnStopActiveOffer"/> invowkes after the current offer is ready to go to cool down.
        /// </summary>
        public event Action OnStopActiveOffer = () => { };

        /// <summary>
        /// Gets or sets the IInAppPurchases interface.
        /// </summary>
        /// <value>Reference to the IInAppPurchases interface.</value>
        [Dependency]
        public IInAppPurchases IInAppPurchases { private get; set; }

        /// <summary>
        /// Gets or sets the PrefabsProvider.
        /// </summary>
        /// <value>Reference to the PrefabsProvider.</value>
        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        /// <summary>
        /// Gets or sets the <see cref="OfferModel"/>.
        /// </summary>
        /// <value>Reference to the model for working with offers.</value>
        [Dependency]
        public OfferModel OfferModel { private get; set; }

        /// <summary>
        /// Gets or sets the PlayerItemsModel.
        /// </summary>
        /// <value>Reference to the model for the player items.</value>
        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        /// <summary>
        /// Gets or sets the AtticModel.
        /// </summary>
        /// <value>Reference to the AtticModel.</value>
        [Dependency]
        public AtticModel AtticModel { private get; set; }

        /// <summary>
        /// Gets or sets the CurrentTimeProvider.
        /// </summary>
        /// <value>Reference to the current time provider.</value>
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        /// <summary>
        /// Gets or sets the RuntimeTimer.
        /// </summary>
        /// <value>Reference to the IRuntimeTimer.</value>
        [Dependency]
        public IRuntimeTimer RuntimeTimer { private get; set; }

        /// <summary>
        /// Gets or sets the <see cref="CurrencyModel"/>.
        /// </summary>
        /// <value>Reference to the model for working with currency.</value>
        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        /// <summary>
        /// Gets or sets the atlas list.
        /// </summary>
        /// <value>Reference to the atlas list.</value>
        [Dependency]
        public AtlasList AtlasList { private get; set; }

        /// <summary>
        /// Gets or sets the ItemDB.
        /// </summary>
        /// <value>Reference to the ItemDB.</value>
        [Dependency]
        public ItemDB ItemDB { private get; set; }

        /// <summary>
        /// Gets or sets the AllertHelper.
        /// </summary>
        /// <value>Reference to the AllertHelper.</value>
        [Dependency]
        public AllertHelper AllertHelper { private get; set; }

        /// <summary>
        /// Gets or sets the Loader.
        /// </summary>
        /// <value>Reference to the LoaderMediator.</value>
        [Dependency]
        public LoaderMediator Loader { private get; set; }

        /// <summary>
        /// Gets panel ID this GUI panel represents
        /// </summary>
        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.Offer; }
        }

        /// <summary>
        /// Gets or sets the HudMediator.
        /// </summary>
        /// <value>Reference to the HudMediator.</value>
        [Dependency]
        public HUDMediator HudMediator { get; set; }

        /// <summary>
        /// Initializes the OfferMediator.
        /// </summary>
        /// <param name="uiRoot">UI root transform where the offer panel should be placed as a child.</param>
        public void Initialize(Transform uiRoot)
        {
            // The view is created hidden, and the offer lists are read once here. Later code,
            // including the test overrides, works on these same collections.
            _instancedView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Offer.Value).GetComponent<OfferView>();
            _instancedView.gameObject.SetActive(false);
            _eventOffer = IInAppPurchases.EventOffers;
            _discountOffer = IInAppPurchases.DiscountOffers;
            OfferModel.StartShowNewOffer += ActivateOffer;
            PlayerItemsModel.Inventory.OnCollectionChanged += () => StartKitOffer();
            AtticModel.LevelChanged += () => StartDecorOffer();
            CurrencyModel.OnSpendCurrency += StartDiscountOfferWithoutCheat;
            OfferModel.OnDeleteDiscountOffer += () => StartDiscountOffer(CurrencyType.Hard);
            _instancedView.OnBuyCurrentOffer += BuyCurrentOffer;
            _instancedView.OnCloseButtonClick += Hide;

            // Prices and view setup run after all subscriptions, so any offer already showing is
            // restored into the view before timers resume.
            InitOfferPrices(IInAppPurchases.OfferPrices);
            // This resumes the showing timer of an offer that was already active, using its saved
            // start time.
            StartOfferRuntime();
            StartCalendarOffer();
        }

        /// <summary>
        /// Shows the offers panel.
        /// </summary>
        public void Show()
        {
            // Prices are re-read on every show because the store may have delivered them after
            // Initialize.
            InitOfferPrices(IInAppPurchases.OfferPrices);
            _instancedView.gameObject.SetActive(true);
            HudMediator.SetCurrencyPanelState(true);
        }

        /// <summary>
        /// Hides the offers panel.
        /// </summary>
        public void Hide()
        {
            _instancedView.gameObject.SetActive(false);
            HudMediator.SetCurrencyPanelState(false);
        }

        /// <summary>
        /// Inits offer for the testing and fun.
        /// </summary>
        public void StartAllOffers()
        {
            // Test mode shortens every offer to a 30 s showing and a 10 s cooldown, and raises the
            // currency threshold to 5000. These values change the shared offer objects for the
            // rest of the session.
            ChangeOfferDuration();
            ChangeOfferCooldown();
            ChangeDiscountLevel();

            var showingOfferStoreId = OfferModel.GetShowingOfferStoreId();
            if (!string.IsNullOrEmpty(showingOfferStoreId))
            {
                // Any offer currently showing is ended straight away so the test offers can queue
                // from a clear state.
                StopCooldownOffer(showingOfferStoreId);
            }

            // The queue is cleared before the test offers are added, so they are not mixed with
            // pending ones.
            OfferModel.ClearOfferQuery();
            OfferModel.UpdateDiscountPack("com.fenbemex.fairypatrol.discount2gempack2");
            StartKitOffer(true);
            StartDecorOffer(true);
            StartCalendarOffer(true);
            StartDiscountOffer(CurrencyType.Hard, true);
        }

        /// <summary>
        /// Method changes the duration of the offers.
        /// </summary>
        private void ChangeOfferDuration()
        {
            foreach (var offer in _eventOffer)
            {
                offer.OfferDuration = 30.0f;
            }

            foreach (var offer in _discountOffer)
            {
                offer.OfferDuration = 30.0f;
            }
        }

        /// <summary>
        /// Method changes the cooldown of the offers.
        /// </summary>
        private void ChangeOfferCooldown()
        {
            foreach (var offer in _eventOffer)
            {
                offer.CoolDownDuration = 10.0f;
            }

            foreach (var offer in _discountOffer)
            {
                offer.CoolDownDuration = 10.0f;
            }
        }

        /// <summary>
        /// Method changes the discount level of the offers.
        /// </summary>
        private void ChangeDiscountLevel()
        {
            foreach (var offer in _discountOffer)
            {
                offer.HardCountShowOffer = 5000;
            }
        }

        /// <summary>
        /// Method inits actual offer prices.
        /// </summary>
        /// <param name="prices"> List of prces for offers </param>
        private void InitOfferPrices(IList<PriceInfo> prices)
        {
            // The prices are stored even when nothing is showing, so a later InitOffer can use
            // them.
            _prices = prices;
            var showingOfferStoreId = OfferModel.GetShowingOfferStoreId();
            if (string.IsNullOrEmpty(showingOfferStoreId))
            {
                // If nothing in offer model, then don't do anithing.
                return;
            }

            InitOffer(showingOfferStoreId);
        }

        /// <summary>
        /// Method forces the "StartKit" offer launch.
        /// </summary>
        /// <param name="cheat">True - if offer launches for test and fun.</param>
        private void StartKitOffer(bool cheat = false)
        {
            // Among several StartKit entries, the one with the highest priority is used.
            var startKit = _eventOffer.OrderByDescending(x => x.Priority).FirstOrDefault(x => x.EventOfferType == EventOfferType.StartKit);
            if (startKit != null)
            {
                // The StartKit is shown once enough of these items have been collected.
                var chest = PlayerItemsModel.Inventory.GetQuantity("Clever_00");
                var cave = PlayerItemsModel.Inventory.GetQuantity("Clever_01");
                // Cheat mode bypasses the item-count threshold but still needs a StartKit entry to
                // exist.
                if (chest + cave >= 3 || cheat)
                {
                    OfferModel.AddOffer(startKit.StoreId, startKit.Priority, startKit.ReactiveDuration);
                }
            }
            else
            {
                Debug.LogWarning("We can't find StartKit Offer");
            }
        }

        /// <summary>
        /// Method forces the "CalendarKit" offer launch.
        /// </summary>
        /// <param name="cheat">True - if offer launches for test and fun.</param>
        private void StartCalendarOffer(bool cheat = false)
        {
            var newUtcTime = CurrentTimeProvider.CurrentTimeUtc;

            // Searching in database the day on a offer launch.
            IEnumerable<EventOffer> databaseOffers = _eventOffer.Where(x => x.EventOfferType == EventOfferType.CalendarKit);
            // Calendar offers are only considered at attic level 2, the same gate the decor kit
            // uses.
            if (AtticModel.Level == 2 || cheat)
            {
                foreach (var offer in databaseOffers)
                {
                    var stepeStart = new DateTime(offer.yearStart, offer.monthStart, offer.dayStart);
                    var stepEnd = new DateTime(offer.yearEnd, offer.monthEnd, offer.dayEnd);
                    // The start date is inclusive and the end date exclusive. The break adds only
                    // the first matching calendar offer in list order; in cheat mode that is
                    // simply the first one.
                    if ((newUtcTime >= stepeStart && newUtcTime < stepEnd) || cheat)
                    {
                        OfferModel.AddOffer(offer.StoreId, offer.Priority, offer.ReactiveDuration);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Method forces the "DecorKit" offer launch.
        /// </summary>
        /// <param name="cheat">True - if offer launches for test and fun.</param>
        private void StartDecorOffer(bool cheat = false)
        {
            // A level change also re-runs the calendar check, since both kits depend on the attic
            // level.
            StartCalendarOffer();
            var decoreKit = _eventOffer.OrderByDescending(x => x.Priority).FirstOrDefault(x => x.EventOfferType == EventOfferType.DecorKit);
            if (decoreKit != null)
            {
                if (AtticModel.Level == 2 || cheat)
                {
                    OfferModel.AddOffer(decoreKit.StoreId, decoreKit.Priority, decoreKit.ReactiveDuration);
                }
            }
            else
            {
                Debug.LogWarning("We can't find DecorKit Offer");
            }
        }

        /// <summary>
        /// Method starts a Discount offer for a launching.
        /// </summary>
        /// <param name="currencyType"> Currency that was spent by user </param>
        private void StartDiscountOfferWithoutCheat(CurrencyType currencyType)
        {
            StartDiscountOffer(currencyType);
        }

        /// <summary>
        /// Method forces the "DiscountKit" offer launch.
        /// </summary>
        /// <param name="currencyType"> Currency that was spent by user </param>
        /// <param name="cheat">True - if offer launches for test and fun.</param>
        private void StartDiscountOffer(CurrencyType currencyType, bool cheat = false)
        {
            // If user spent soft, then cancel this offer.
            if (currencyType != CurrencyType.Hard)
            {
                // Spending soft currency never triggers a discount offer.
                return;
            }
            
            var lastDiscountId = OfferModel.GetLastDiscountId();

            DiscountOffer discountOffer;
            // Checking the local db if the current offer is first.
            if (string.IsNullOrEmpty(lastDiscountId))
            {
                // With no saved discount id, the chain starts from the first discount offer in
                // list order. An empty list leaves this null and nothing is added.
                discountOffer = _discountOffer.FirstOrDefault();
            }
            else
            {
                // Then checking if the next offer is! one that we have already saved.
                discountOffer = _discountOffer.FirstOrDefault(x => x.StoreId == lastDiscountId);
                // A saved id that no longer matches any discount offer stops here rather than
                // falling back to the first one.
                if (discountOffer == null)
                {
                    Debug.LogWarning("Connection with subStoreId StartDiscountOffer WRONG");
                    return;
                }
            }
            
            // Checking the currentCurrency because the pack cat be proposed only to the certain currency level.
            if (discountOffer != null && (CurrencyModel.GetCurrentCurrency(CurrencyType.Hard) <= discountOffer.HardCountShowOffer || cheat))
            {
                OfferModel.AddOffer(discountOffer.StoreId, discountOffer.Priority, discountOffer.ReactiveDuration);
            }
        }
        
        /// <summary>
        /// Method starts the offer runtime checking.
        /// </summary>
        private void StartOfferRuntime()
        {
            StartShowingTimer();
        }

        /// <summary>
        /// Method inits the timer that calculates the time to the end of cool down the offer.
        /// </summary>
        private void StartShowingTimer()
        {
            // An empty id means nothing is showing and no timer is set.
            var showOfferStoreId = OfferModel.GetShowingOfferStoreId();
            if (!string.IsNullOrEmpty(showOfferStoreId))
            {
                var startTime = OfferModel.GetShowingOfferStartTime();
                float duration = CalculateDuration(showOfferStoreId, startTime, false);
                if (duration > 0)
                {
                    // The lambda captures the id read now, so the timer stops this offer even if
                    // the showing offer changes later.
                    RuntimeTimer.Invoke(() => StopShowOffer(showOfferStoreId), duration);
                }
            }
        }

        /// <summary>
        /// Method inits the timer that calculates the time for the show end of the offer.
        /// </summary>
        private void StartCoolDownTimer()
        {
            var showOfferStoreId = OfferModel.GetCooldownStoreId();
            if (showOfferStoreId != null)
            {
                // Every offer in cooldown gets its own timer. Ones whose cooldown already elapsed
                // get none here.
                foreach (var cooldownStoreId in showOfferStoreId)
                {
                    var startTime = OfferModel.GetDateStartByStoreId(cooldownStoreId);
                    float duration = CalculateDuration(cooldownStoreId, startTime, true);
                    if (duration > 0)
                    {
                        RuntimeTimer.Invoke(() => StopCooldownOffer(cooldownStoreId), duration);
                    }
                }
            }
        }

        /// <summary>
        /// Method send command to stop show of the current offer.
        /// </summary>
        /// <param name="storeId"> StoreId of the launching offer </param>
        private void StopShowOffer(string storeId)
        {
            // The offer is moved to cooldown in the model before listeners are notified and before
            // cooldown timers are scheduled from the model's cooldown list.
            OfferModel.SetCoolDownOffer(storeId);
            // Invoke from OfferQuery.
            OnStopActiveOffer();
            StartCoolDownTimer();
        }

        /// <summary>
        /// Method send command to stop cool of the current offer.
        /// </summary>
        /// <param name="storeId"> StoreId of the launching offer </param>
        private void StopCooldownOffer(string storeId)
        {
            var nextOffer = string.Empty;
            var cancelCount = 0;
            var showUntilBuy = false;
            var discountOffer = _discountOffer.FirstOrDefault(x => x.StoreId == storeId);
            if (discountOffer != null)
            {
                // For discount offers, the model receives the id of the next pack in the chain and
                // the cancel count. For other ids, these stay empty and 0.
                nextOffer = discountOffer.StoreIdUpDiscount;
                cancelCount = discountOffer.CountCancelOffer;
            }

            var eventOffer = _eventOffer.FirstOrDefault(x => x.StoreId == storeId);
            if (eventOffer != null)
            {
                // Only event offers can request to be shown until bought; otherwise this stays
                // false.
                showUntilBuy = eventOffer.ShowUntilBuy;
            }

            OfferModel.StopActiveOffer(nextOffer, cancelCount, showUntilBuy);
        }

        /// <summary>
        /// Method calculates time duration left.
        /// </summary>
        /// <param name="storeId"> StoreId of the launching offer </param>
        /// <param name="start"> Start time </param>
        /// <param name="isCooldown">True - if offer is in cooldown stage.</param>
        /// <returns></returns>
        private float CalculateDuration(string storeId, DateTime start, bool isCooldown)
        {
            var eventOffer = _eventOffer.FirstOrDefault(x => x.StoreId == storeId);
            var discountOffer = _discountOffer.FirstOrDefault(x => x.StoreId == storeId);
            // An unknown StoreId keeps a duration of zero, so the result is zero or negative and
            // no timer is started.
            float timeDuration = 0;
            if (discountOffer != null)
            {
                timeDuration = discountOffer.OfferDuration;
            }

            // The event offer is checked second, so if both lists hold the same StoreId, the event
            // offer's duration wins. The same order applies to the cooldown below.
            if (eventOffer != null)
            {
                timeDuration = eventOffer.OfferDuration;
            }
            
            if (isCooldown)
            {
                // The cooldown is measured from the moment the showing phase ended, so the start
                // is pushed forward by the showing duration. For example, a 60 s showing that
                // started at 12:00:00 gives a cooldown start of 12:01:00.
                start = start.AddSeconds(timeDuration);
                // If the offer was bought, its purchase time replaces the computed start, because
                // buying ends the showing early. DateTime.MinValue means no purchase is recorded.
                var pauseStart = OfferModel.GetOfferPurchaseTime(storeId);
                if (pauseStart != DateTime.MinValue)
                {
                    start = pauseStart;
                }

                if (discountOffer != null)
                {
                    timeDuration = discountOffer.CoolDownDuration;
                }

                if (eventOffer != null)
                {
                    timeDuration = eventOffer.CoolDownDuration;
                }
            }

            var newUtcTime = CurrentTimeProvider.CurrentTimeUtc;
            // Seconds left until the phase ends; callers schedule a timer only when this is
            // positive. For example, a 3600 s showing that started 1000 s ago returns 2600, and
            // one that started 4000 s ago returns -400.
            return timeDuration - (float)(newUtcTime - start).TotalSeconds; // Left time
        }

        /// <summary>
        /// Method activates Offer is offer was found.
        /// </summary>
        /// <param name="storeId"> StoreId of the launching offer </param>
        private void ActivateOffer(string storeId)
        {
            // The view is filled before the timer starts, so the panel already matches the offer
            // when its countdown begins.
            InitOffer(storeId);
            StartShowingTimer();
        }
        
        /// <summary>
        /// Method inits offer showing params.
        /// </summary>
        /// <param name="storeId"> StoreId of the launching offer </param>
        private void InitOffer(string storeId)
        {
            var eventOffer = _eventOffer.FirstOrDefault(x => x.StoreId == storeId);
            var discountOffer = _discountOffer.FirstOrDefault(x => x.StoreId == storeId);
                // Set params for view state.
            var offerIcon = string.Empty;
            var offerInfo = string.Empty;
            var offerText = string.Empty;
            var discountRate = 0.0f;
            var bankPrice = string.Empty;
            var bonusList = new List<ReceivedItem>();
            var duration = string.Empty;
            var offerDuration = 0.0f;
            if (eventOffer != null)
            {
                eventOffer.SetOfferParametears(out offerText, out offerInfo, out offerIcon, out duration, out offerDuration);
                // For event offers, the discount rate comes from the data and is not recalculated
                // from prices.
                discountRate = eventOffer.DiscountRate;
                bonusList = eventOffer.ItemsReceivedIfBuy.ToList();
            }

            if (discountOffer != null)
            {
                // A discount offer overwrites the event values and takes its bonus list from the
                // linked bank pack instead of from its own items.
                discountOffer.SetOfferParametears(out offerText, out offerInfo, out offerIcon, out duration, out offerDuration);
                bonusList = GetBankBonusList(discountOffer.BankPackStoreId);
            }

            // The check runs after both lookups, so an unknown StoreId returns before the HUD
            // event fires or the view is touched.
            if (eventOffer == null && discountOffer == null)
            {
                Debug.LogWarning("Can't activate offer with storeId " + storeId);
                return;
            }

            // Actualize startShoving show timer.
            var showingOfferStartTime = OfferModel.GetShowingOfferStartTime();
            // The end time is the model's showing start plus the offer's duration, so the HUD
            // countdown matches the showing timer.
            var showingOfferEndTime = showingOfferStartTime.AddSeconds(offerDuration);

            // Invoke from OfferQuery.
            StartShowOfferHUD(offerText, duration, showingOfferEndTime, showingOfferStartTime);

            // Get cost of the pack.
            float cost = 0;
            var currency = string.Empty;
            if (_prices != null)
            {
                var priceInfo = _prices.FirstOrDefault(x => x.StoreId == storeId);
                // A price with no currency, or one already purchased, leaves the cost at 0 and the
                // currency empty. For a discount offer, the rate is then also not calculated.
                if (priceInfo != null && !string.IsNullOrEmpty(priceInfo.Currency) && !priceInfo.IsPurchased)
                {
                    cost = priceInfo.Price;
                    currency = priceInfo.Currency;

                    // Now we show info by offer if needed.
                    if (discountOffer != null)
                    {
                        CalculateDiscountRate(discountOffer.BankPackStoreId, cost, out discountRate, out bankPrice);
                    }
                }
            }

            InitOfferView(storeId, offerIcon, offerInfo, discountRate, cost, currency, bonusList, bankPrice);
        }

        /// <summary>
        /// Method calculate the rate if that was needed..
        /// </summary>
        /// <param name="storeId"> ProductID of the connected pack </param>
        /// <param name="offerPrice"> StoreId of the launching offer </param>
        /// <param name="rate"> Discount rate for show </param>
        /// <param name="bankPrice"> Connected bank pack price for show </param>
        private void CalculateDiscountRate(string storeId, float offerPrice, out float rate, out string bankPrice)
        {
            bankPrice = string.Empty;
            rate = 0.0f;
            var productPrices = IInAppPurchases.ProductPrices;
            if (productPrices != null)
            {
                var startKitPrice = productPrices.FirstOrDefault(x => x.StoreId == storeId);
                if (startKitPrice != null)
                {
                    // The bank price is shown as the store's localized string, not rebuilt from
                    // the number.
                    bankPrice = startKitPrice.LocalizedPrice;
                    // This is the percentage saved against the linked bank pack, rounded to a
                    // whole number. For example, an offer at 4.99 against a bank price of 9.99
                    // gives 100 - 49.95 = 50.05, which rounds to 50.
                    rate = (float)Math.Round(100f - offerPrice / startKitPrice.Price * 100f);
                }
                else
                {
                    Debug.LogWarning("Can't find bank link with storeId " + storeId);
                }
            }
        }

        /// <summary>
        /// Method receive the bonus list from bank pack that was sent to show.
        /// </summary>
        /// <param name="storeId"> ProductID of the connected bank pack </param>
        /// <returns></returns>
        private List<ReceivedItem> GetBankBonusList(string storeId)
        {
            var productInfos = IInAppPurchases.ProductInfos;
            var bonusList = new List<ReceivedItem>();
            var bankInfo = productInfos.FirstOrDefault(x => x.StoreId == storeId); 
            if (bankInfo != null)
            {
                var bonus = new ReceivedItem
                {
                    Count = bankInfo.CurrencyCount
                };

                if (bankInfo.CurrencyType == Purchases.CurrencyType.Hard)
                {
                    bonus.CollectItemId = "Hard";
                    bonus.OfferBonusType = BonusType.Hard;
                }
                else
                {
                    bonus.CollectItemId = "Soft";
                    bonus.OfferBonusType = BonusType.Soft;
                }

                bonusList.Add(bonus);
            }
            else
            {
                Debug.LogWarning("Can't find bank link with storeId " + storeId);
            }

            return bonusList;
        }

        /// <summary>
        /// Method inits offer params.
        /// </summary>
        /// <param name="storeId">StoreId of the launching offer</param>
        /// <param name="offerIcon">OfferIconId of the launching offer</param>
        /// <param name="offerText">OfferInfo of the launching offer</param>
        /// <param name="discountRate">Discount rate for show </param>
        /// <param name="cost"> Cost with discount </param>
        /// <param name="currency"> Current price currency </param>
        /// <param name="bonusList"> BonusList that user will receive </param>
        /// <param name="bankPrice"> In a case of connection with bank pack will show the bank price that was replaced by event price </param>
        private void InitOfferView(string storeId, string offerIcon, string offerText, float discountRate, float cost, string currency, List<ReceivedItem> bonusList, string bankPrice = "")
        {
            var postfix = string.Empty;
            var prePrice = string.Empty;
            // When offline or when no prices have arrived, both price strings stay empty, so the
            // view shows no price.
            if (Application.internetReachability != NetworkReachability.NotReachable && _prices != null)
            {
                postfix = cost.ToString("0.00") + " " + currency;
                if (String.IsNullOrEmpty(bankPrice))
                {
                    // Without a bank price, the original price is rebuilt from the discount. For
                    // example, a cost of 4.99 at a 50% rate gives 4.99 * 100 / 50 = 9.98.
                    prePrice = (cost * 100.0f / (100.0f - discountRate)).ToString("0.00") + " " + currency;
                }
                else
                {
                    prePrice = bankPrice;
                }
            }
            
            _instancedView.InitOffer(storeId, offerIcon, offerText, postfix, prePrice, discountRate, bonusList, AtlasList, ItemDB);
        }

        /// <summary>
        /// Method begins "Buy" command to InappPurchasemanager/
        /// </summary>
        /// <param name="storeId">StoreId of the launching offer.</param>
        private void BuyCurrentOffer(string storeId)
        {
            // Buying needs a network connection, so the player is told and nothing is started.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CONNECTIONREQUIRED"));
                return;
            }

            // This stops a second purchase from starting while one is still pending.
            if (_purchaseInProgress)
            {
                Debug.LogWarning("Purchase already started");
                return;
            }

            // The flag, the disabled button and the loader are set before the store call, so
            // repeated taps are blocked at once.
            _purchaseInProgress = true;
            _instancedView.SetDisableBuy(true);
            Loader.Show();
            IInAppPurchases.PurchaseProcessCompleted += OnPurchaseProcessCompleted;
            IInAppPurchases.StartBuyingProduct(storeId);
        }
        
        /// <summary>
        /// Method gets the result of buying command.
        /// </summary>
        /// <param name="purchaseResult"><see cref="PurchaseResult"/></param>
        /// <param name="storeId">StoreId of the launching offer.</param>
        private void OnPurchaseProcessCompleted(PurchaseResult purchaseResult, string storeId)
        {
            // The buy state is reset for every result, including cancel, so the panel can be used
            // again.
            _purchaseInProgress = false;
            _instancedView.SetDisableBuy(false);
            Loader.Hide();
            switch (purchaseResult)
            {
                case PurchaseResult.Succeeded:
                    // On success, the showing ends and the cooldown is set before the purchase is
                    // recorded. The recorded purchase time is then what the cooldown calculation
                    // uses as its start.
                    StopShowOffer(storeId);
                    OfferModel.SetOfferBought(storeId);
                    Hide();
                    break;
                case PurchaseResult.Failed:
                    AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED"));
                    Debug.LogError("Purchase failed");
                    break;
                // Any result other than success or failure is treated as a cancel and shows no
                // alert.
                default:
                    Debug.Log("Purchase cancelled");
                    break;
            }
        }
    }
}
