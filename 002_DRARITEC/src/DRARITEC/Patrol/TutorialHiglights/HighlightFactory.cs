/*
 * Maps each StrategyName to its strategy class and resolves that class through the DI container.
 * This is how the strategies' [Dependency] properties get their values before HighlightMediator
 * calls Run on them.
 */
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HighlightFactory : IHighlightFactory
    {
        [Dependency] 
        public Container Container { get; set; }

        public IStrategy CreateStartegyByName(StrategyName name)
        {
            // Adding a StrategyName value needs a case here; any name without one falls to
            // default.
            switch (name)
            {
                case StrategyName.FirstDialog:
                    // Several names map to classes with different names, for example PhotoButton
                    // to HSFirstPhoto and MobileMessagesEnter to HSFirstSMS. Search by enum value,
                    // not by class name.
                    return Container.Resolve<HSFirstDialog>();
                case StrategyName.FirstRun:
                    return Container.Resolve<HSFirstRun>();
                 case StrategyName.MobileQuestEnter:
                    return Container.Resolve<HSEnterQuestLogInPhone>();
                 case StrategyName.InventoryEnter:
                    return Container.Resolve<HSInventoryEnter>();
                 case StrategyName.PhotoButton:
                    return Container.Resolve<HSFirstPhoto>();
                 case StrategyName.MobileMessagesEnter:
                    return Container.Resolve<HSFirstSMS>();
                 case StrategyName.MobileDailyQestEnter:
                    return Container.Resolve<HSFirstDaily>();
                 case StrategyName.FamiliarpediaAfterFirstShot:
                    return Container.Resolve<HSFamiliarPediaEnter>();
                 case StrategyName.BuyCameraChargeInShop:
                    return Container.Resolve<HSBuyChargeInShop>();
                 case StrategyName.ParkUnlock:
                    return Container.Resolve<HSParkUnlock>();

                  case StrategyName.MagicRain:
                    return Container.Resolve<HSMagic>();
                  case StrategyName.AtticGirlsChoose:
                    return Container.Resolve<HSAtticGirlsChoose>();

                  case StrategyName.CityTeleport:
                    return Container.Resolve<HSCityTP>();

                  case StrategyName.AtticCustomization:
                    return Container.Resolve<HSAtticCustomizeStrategy>();

                  case StrategyName.MagicGreen:
                    return Container.Resolve<HSGreenMagicTutor>();


                // Unmapped names are logged as an error and return null instead of throwing.
                default:
                    Debug.LogError("ArgumentOutOfRangeException in HighlightFactory.CreateStartegyByName");
                    return null;
            }
        }
    }
}
