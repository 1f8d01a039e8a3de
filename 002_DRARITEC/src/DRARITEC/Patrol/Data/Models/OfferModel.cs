using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.UI;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    /// <summary>
    /// Queue of timed store offers, kept in the saved game state. One offer is active at a time: it
    /// is shown, then cools down, and only when OfferMediator stops it does the waiting offer with
    /// the highest priority start showing.
    /// </summary>
    public class OfferModel
    {
        public event Action<string> StartShowNewOffer = x => { };
        public event Action OnDeleteDiscountOffer = () => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        [Dependency]
        public IInAppPurchases InAppPurchases { private get; set; }

        private List<OfferState> Offers
        {
            get { return SaveController.GameState.OffersQueue; }
        }

        /// <summary>
        /// An offer already queued, showing or cooling down is left as it is, and a bought one never
        /// comes back. A completed one comes back once duration seconds have passed since it ended;
        /// a duration of 0 or less keeps it out for good.
        /// </summary>
        public void AddOffer(string storeId, int priority, float duration)
        {
            var offer = FindOffer(storeId);
            if (offer == null)
            {
                offer = new OfferState
                {
                    StoreId = storeId,
                    Priority = priority,
                    OfferStatus = OfferStatus.Wait,
                    TimeOffersStart = DateTime.MinValue,
                    PurchaseTime = DateTime.MinValue
                };
                Offers.Add(offer);
            }
            else if (offer.OfferStatus == OfferStatus.Complete && duration > 0
                     && CurrentTimeProvider.CurrentTimeUtc >= offer.TimeOffersStart.AddSeconds(duration))
            {
                offer.Priority = priority;
                offer.OfferStatus = OfferStatus.Wait;
            }
            else
            {
                return;
            }

            ShowNextOffer();
        }

        public void ClearOfferQuery()
        {
            Offers.Clear();
        }

        /// <summary>
        /// Makes storeId the next pack of the discount chain.
        /// </summary>
        public void UpdateDiscountPack(string storeId)
        {
            SaveController.GameState.LastDiscountId = storeId;
            SaveController.GameState.DiscountCancelCount = 0;
        }

        /// <summary>
        /// Empty when no offer is showing.
        /// </summary>
        public string GetShowingOfferStoreId()
        {
            var offer = Offers.FirstOrDefault(x => x.OfferStatus == OfferStatus.Show);
            return offer == null ? string.Empty : offer.StoreId;
        }

        public DateTime GetShowingOfferStartTime()
        {
            var offer = Offers.FirstOrDefault(x => x.OfferStatus == OfferStatus.Show);
            return offer == null ? DateTime.MinValue : offer.TimeOffersStart;
        }

        public IEnumerable<string> GetCooldownStoreId()
        {
            return Offers.Where(x => x.OfferStatus == OfferStatus.Cooldown).Select(x => x.StoreId).ToList();
        }

        /// <summary>
        /// When the offer started showing; DateTime.MinValue for an unknown id.
        /// </summary>
        public DateTime GetDateStartByStoreId(string storeId)
        {
            var offer = FindOffer(storeId);
            return offer == null ? DateTime.MinValue : offer.TimeOffersStart;
        }

        public string GetLastDiscountId()
        {
            return SaveController.GameState.LastDiscountId;
        }

        /// <summary>
        /// DateTime.MinValue when the offer was not bought.
        /// </summary>
        public DateTime GetOfferPurchaseTime(string storeId)
        {
            var offer = FindOffer(storeId);
            return offer == null ? DateTime.MinValue : offer.PurchaseTime;
        }

        public void SetCoolDownOffer(string storeId)
        {
            var offer = FindOffer(storeId);
            if (offer != null && offer.OfferStatus == OfferStatus.Show)
            {
                offer.OfferStatus = OfferStatus.Cooldown;
            }
        }

        public void SetOfferBought(string storeId)
        {
            var offer = FindOffer(storeId);
            if (offer != null)
            {
                offer.IsBought = true;
                offer.PurchaseTime = CurrentTimeProvider.CurrentTimeUtc;
            }
        }

        /// <summary>
        /// Ends the active offer, then starts the next waiting one. A discount offer leaves the queue
        /// so it can be offered again: each time it ends unbought the cancel count grows, and once
        /// it reaches cancelCount the chain moves on to nextOffer. An unbought event offer with
        /// showUntilBuy waits to be shown again; any other offer is done.
        /// </summary>
        public void StopActiveOffer(string nextOffer, int cancelCount, bool showUntilBuy)
        {
            var offer = Offers.FirstOrDefault(x => x.OfferStatus == OfferStatus.Cooldown)
                        ?? Offers.FirstOrDefault(x => x.OfferStatus == OfferStatus.Show);
            if (offer == null)
            {
                return;
            }

            var gameState = SaveController.GameState;
            if (InAppPurchases.DiscountOffers.Any(x => x.StoreId == offer.StoreId))
            {
                Offers.Remove(offer);
                if (string.IsNullOrEmpty(gameState.LastDiscountId))
                {
                    gameState.LastDiscountId = offer.StoreId;
                }

                if (offer.IsBought)
                {
                    gameState.DiscountCancelCount = 0;
                }
                else
                {
                    gameState.DiscountCancelCount++;
                    if (gameState.DiscountCancelCount >= cancelCount && !string.IsNullOrEmpty(nextOffer))
                    {
                        gameState.LastDiscountId = nextOffer;
                        gameState.DiscountCancelCount = 0;
                    }
                }

                OnDeleteDiscountOffer();
            }
            else if (showUntilBuy && !offer.IsBought)
            {
                offer.OfferStatus = OfferStatus.Wait;
            }
            else
            {
                offer.OfferStatus = offer.IsBought ? OfferStatus.Bought : OfferStatus.Complete;
                // From here on the start time holds when the offer ended.
                offer.TimeOffersStart = CurrentTimeProvider.CurrentTimeUtc;
            }

            ShowNextOffer();
        }

        private OfferState FindOffer(string storeId)
        {
            return Offers.FirstOrDefault(x => x.StoreId == storeId);
        }

        private void ShowNextOffer()
        {
            if (Offers.Any(x => x.OfferStatus == OfferStatus.Show || x.OfferStatus == OfferStatus.Cooldown))
            {
                return;
            }

            // OrderByDescending is stable, so of equal priorities the one queued first goes first.
            var next = Offers.Where(x => x.OfferStatus == OfferStatus.Wait)
                             .OrderByDescending(x => x.Priority)
                             .FirstOrDefault();
            if (next == null)
            {
                return;
            }

            next.OfferStatus = OfferStatus.Show;
            next.TimeOffersStart = CurrentTimeProvider.CurrentTimeUtc;
            next.PurchaseTime = DateTime.MinValue;
            next.IsBought = false;
            StartShowNewOffer(next.StoreId);
        }
    }
}
