/*
 * Feeds the encyclopedia view. It turns every collectible group from CollectableGroupsDB into a
 * PediaCollected entry, taking the player's stars from CollectionsModel and one picture name per
 * star rank from the group's items in ItemDB. Initialize must run before Show and Hide: it wires
 * the view's close event to Hide, builds the list and the tabs, and subscribes to card collection
 * so each newly collected card rebuilds the view. Info requests from the view are passed on to
 * CollectableInfoMediator, and OnDispose removes the collection subscription.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Collectables;
    using Data;
    using Data.Definition;
    using Data.Models;
    using DRARITEC.Patrol.UI.FamiliarPedia;
    using Interactivity.Character;
    using Items;
    using NGUI.AtlasGenerator;
    using Nature;
    using UnityDI;
    using UnityEngine;

    public class FamiliarpediaMediator : UnityDI.IDependent, IGuiPanel
    {
        #region Dependencies

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { protected get; set; }
        
        [Dependency]
        public ItemDB ItemDB { protected get; set; }

        [Dependency]
        public CollectionsModel CollectionsModel { protected get; set; }

        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        [Dependency]
        public DRARITEC.Patrol.System.PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public AtlasList AtlasList { private get; set; }

        [Dependency]
        public CollectableInfoMediator CollectableInfoMediator { private get; set; }

        #endregion


        #region Members

        /// <summary>
        /// Holds one entry per group, in CollectableGroupsDB order. InitCollectableList rebuilds it
        /// in full, and UpdatePediaColllectables updates entries in place.
        /// </summary>
        public List<PediaCollected> PediaCollected;

        private FamiliarPediaView _instancedView;

        #endregion

        #region Methods

        public void DEBUG_UpdateAll()
        {
            this.InitCollectableList();
            this._instancedView.BuildTabs(this.AtlasList, this.PediaCollected);
        }

        private void InitCollectableList()
        {
            // A new list is made every time, so the view must be handed the new reference
            // afterwards, as both callers do.
            this.PediaCollected = new List<PediaCollected>();

            foreach (var collectableGroups in this.CollectableGroupsDB.CollectibleGroups)
            {
                // RangePicturesName has five slots, one per star rank 0 to 4. An item whose Star
                // is outside that range throws IndexOutOfRangeException.
                PediaCollected collectedFam = new PediaCollected()
                {
                    CollectibleGroupType = collectableGroups.GroupType,
                    GroupName = collectableGroups.Name,
                    Name = collectableGroups.LocalizationNameKey,
                    RangePicturesName = new string[5],
                    Weather = collectableGroups.Weather,
                    Location = collectableGroups.Location,
                    LightCycle = collectableGroups.LightCycle,
                    Stars = this.CollectionsModel.Pedia.GetStarsByName(collectableGroups.Name),
                };

                // Items with no Inventoriable component, or with neither a familiar nor a plant
                // component, leave their slot null. An item with both components writes the same
                // texture at each component's Star.
                foreach (var item in collectableGroups.ItemsId)
                {
                    var collectableItem = this.ItemDB.GetById(item);
                    Inventoriable textureComponent = collectableItem.GetComponent<Inventoriable>();

                    if (textureComponent != null)
                    {
                        string rangeTextureName = textureComponent.TextureName;

                        if (collectableItem.GetComponent<FamiliarComponent>() != null)
                        {
                            int rangeStars = this.ItemDB.GetById(item).GetComponent<FamiliarComponent>().Star;
                            collectedFam.RangePicturesName[rangeStars] = rangeTextureName;
                        }

                        if (collectableItem.GetComponent<PlantComponent>() != null)
                        {
                            int rangeStars = this.ItemDB.GetById(item).GetComponent<PlantComponent>().Star;
                            collectedFam.RangePicturesName[rangeStars] = rangeTextureName;
                        }
                    }
                }

                this.PediaCollected.Add(collectedFam);
            }
        }

        private void UpdatePediaColllectables(CollectableType type, string name, int stars)
        {
            // The entry is found by group name, and its stars are re-read from CollectionsModel
            // rather than taken from the event arguments.
            PediaCollected changeCollected = this.PediaCollected.FirstOrDefault(x => x.GroupName == name);

            if (changeCollected != null)
            {
                changeCollected.Stars = this.CollectionsModel.Pedia.GetStarsByName(name);
                // The whole view is rebuilt, not just the changed card.
                this._instancedView.RebuildItems(this.AtlasList, this.PediaCollected);
            }
            else
            {
                UnityEngine.Debug.LogWarning("We can't find element with name " + name);
            }
        }

        #endregion
        #region Implementation UnityDI.IDependent
        public void OnInjected()
        {
        }

        public void OnDispose()
        {
            // Undoes the subscription made in Initialize.
            this.CharacterControl.CollectedCardSucccess -= this.UpdatePediaColllectables;
        }

        #endregion

        #region Implementation IGuiPanel
        public GuiPanelID GuiPanelId 
        { 
            get 
            { 
                return GuiPanelID.Familiarpedia; 
            } 
        }

        public void Show()
        {
            this._instancedView.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this._instancedView.gameObject.SetActive(false);
        }

        public void Initialize(Transform uiRoot)
        {
            // Order matters here: the list must exist before BuildTabs, and the card subscription
            // comes after the first build, so updates always find a populated list.
            this._instancedView.OnCloseButtonClick += this.Hide;
            this.InitCollectableList();
            this._instancedView.BuildTabs(this.AtlasList, this.PediaCollected);
            this.CharacterControl.CollectedCardSucccess += this.UpdatePediaColllectables;
            this._instancedView.CollectableInfoRequested += this.OnCollectableInfoRequested;
        }
        #endregion

        private void OnCollectableInfoRequested(string collectableGroup)
        {
            this.CollectableInfoMediator.ShowCollectableInfo(collectableGroup);
        }
    }
}
