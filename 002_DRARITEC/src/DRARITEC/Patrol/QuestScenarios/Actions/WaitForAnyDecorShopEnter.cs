/*
 * Waits for the player to enter a shop and finishes only when the shop is Garden or Photo. Any
 * other shop is ignored and the handler stays attached until a matching shop or exit.
 */
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.UI;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class WaitForAnyDecorShopEnter : ScenarioBaseAction
    {
        [Dependency]
        public ShopsManager ShopsManager { get; set; }

        public override void OnDerivedEnter()
        {
            ShopsManager.OnShopEnter += OnShopEntered;
        }

        public override void OnDerivedExit()
        {
            ShopsManager.OnShopEnter -= OnShopEntered;
        }

        private void OnShopEntered(Data.Definition.ShopID id)
        {
            // Unsubscribes before Finish, so a matching entry ends the wait once.
            if (id == Data.Definition.ShopID.Garden || id == Data.Definition.ShopID.Photo)
            {
                ShopsManager.OnShopEnter -= OnShopEntered;
                Finish();
            }
        }
    }
}
