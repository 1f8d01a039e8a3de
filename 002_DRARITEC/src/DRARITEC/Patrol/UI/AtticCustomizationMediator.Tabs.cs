using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Trade;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public partial class AtticCustomizationMediator
    {
        /// <summary>
        /// Puts the saved frames and their photos into the attic, by atlas sprite name.
        /// </summary>
        private void SetFramesView()
        {
            Attic3DController.SetView(DecorType.Frame, GetSavedModels(DecorType.Frame));

            var photos = AtticMediator.CurrentSlotCollectiblesByDecorType(DecorType.Frame)
                                      .ToDictionary(x => x.Key, x => x.Value);
            Attic3DController.SetTextures(DecorType.Frame, photos);
        }

        /// <summary>
        /// Puts the saved vases and their plants into the attic; a plant is shown as a slot edit
        /// shows it: its group's texture, or the group's mini-game photo above one star.
        /// </summary>
        private void SetVasesView()
        {
            Attic3DController.SetView(DecorType.Vase, GetSavedModels(DecorType.Vase));

            var plants = new Dictionary<int, Texture>();
            foreach (var slot in AtticMediator.CurrentSlotCollectiblesByDecorType(DecorType.Vase))
            {
                plants[slot.Key] = string.IsNullOrEmpty(slot.Value) ? null : GetTextureByItemSprite(slot.Value);
            }
            Attic3DController.SetTextures(DecorType.Vase, plants);
        }

        /// <summary>
        /// Slot index to item ID of each slot of the type holding a storage item.
        /// </summary>
        private Dictionary<int, string> GetSavedModels(DecorType decorType)
        {
            var models = new Dictionary<int, string>();
            foreach (var slot in AtticMediator.CurrentSlotsByDecorType(decorType))
            {
                if (string.IsNullOrEmpty(slot.Value))
                    continue;

                var itemId = StorageIDToItemID(slot.Value);
                if (!string.IsNullOrEmpty(itemId))
                {
                    models[slot.Key] = itemId;
                }
            }
            return models;
        }
    }
}
