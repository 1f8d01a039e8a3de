/*
 * Keeps, for each decor type, a cache of slot item IDs, frame texture names and vase textures, and
 * passes them on to an AtticView when one is attached. Every setter writes its cache first and
 * then updates the view only if one exists, so data can arrive before the view does.
 * InitializeView replays all cached entries into a newly attached view, looking up prefabs and
 * atlases at that point. Slot clicks and zoom events from the view are raised again as this
 * class's own events. SetState and ZoomOut need InitializeView to have run first.
 */
namespace DRARITEC.Patrol.Customization
{
    using DRARITEC.Patrol.Data.Definition;
    using DRARITEC.Patrol.Nature;
    using DRARITEC.Patrol.Trade;
    using NGUI.AtlasGenerator;
    using UnityDI;
    using UnityEngine;

    public class Attic3DController : IAttic3DController
    {
        /// <summary>
        /// Each event starts with an empty handler, so the raise calls at the bottom work even when
        /// nothing has subscribed.
        /// </summary>
        public event global::System.Action<int, DecorType> SlotClicked = (int i, DecorType type) => { };

        public event global::System.Action OnStartZoom = () => { };

        public event global::System.Action OnFinishZoomOut = () => { };

        [Dependency]
        public ItemPrefabsDB ItemPrefabsDb { get; private set; }

        [Dependency]
        public AtlasList AtlasList { get; private set; }

        [Dependency]
        public IlluminationController IlluminationController { get; set; }

        private AtticView AtticView;
        private AtticEditorModeState _state;

        /// <summary>
        /// Decor type, then slot index, then the item ID that ItemPrefabsDb turns into a prefab.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, string>> cache
            = new global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, string>>();

        /// <summary>
        /// Frame texture names by slot; only the string SetTextures overload fills this, and only
        /// for Frame.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, string>> cacheTextures
            = new global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, string>>();

        /// <summary>
        /// Vase textures by slot; only the Texture SetTextures overload fills this, and only for
        /// Vase.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, Texture>> cacheVaseTextures
            = new global::System.Collections.Generic.Dictionary<DecorType, global::System.Collections.Generic.Dictionary<int, Texture>>();

        public void InitializeView(AtticView atticView)
        {
            AtticView = atticView;
            // Each attach starts with the editor mode disabled, whatever state the previous view
            // had.
            _state = AtticEditorModeState.Disable;
            AtticView.OnStartZoom += OnStartZoomMethod;
            AtticView.OnFinishZoomOut += OnFinishZoomOutMethod;
            AtticView.OnSlotClick += OnSlotClick;
            AtticView.Initialize();

            // Replays models cached while no view was attached, looking up the prefabs again from
            // the stored item IDs.
            foreach (var t in cache.Keys)
            {
                if (AtticView == null)
                    return;

                var prefabs = new global::System.Collections.Generic.Dictionary<int, GameObject>();
                foreach (var id in cache[t].Keys)
                    prefabs.Add(id, ItemPrefabsDb.GetPrefab(cache[t][id]));

                AtticView.SetView(t, cache[t], prefabs);
            }

            foreach (var t in cacheTextures.Keys)
            {
                // Atlases are looked up by texture name here rather than cached, like the prefabs
                // above.
                global::System.Collections.Generic.Dictionary<int, UIAtlas> atlases = new global::System.Collections.Generic.Dictionary<int, UIAtlas>();
                foreach (var id in cacheTextures[t].Keys)
                    atlases.Add(id, AtlasList.GetAtlasByTextureName(cacheTextures[t][id]));

                if (AtticView != null)
                    AtticView.SetTextures(t, cacheTextures[t], atlases);
            }

            foreach (var t in cacheVaseTextures.Keys)
            {
                if (AtticView != null)
                    AtticView.SetTextures(t, cacheVaseTextures[t]);
            }
        }

        public void DisposeView(AtticView atticView)
        {
            // Detaches the three handlers added in InitializeView; the caches are kept for the
            // next view.
            atticView.OnSlotClick -= OnSlotClick;
            AtticView.OnStartZoom -= OnStartZoomMethod;
            AtticView.OnFinishZoomOut -= OnFinishZoomOutMethod;
        }

        public void SetView(DecorType decorType, global::System.Collections.Generic.Dictionary<int, string> slotModels)
        {
            // Stores the caller's dictionary itself, so later SetModel and ClearModel calls change
            // that same instance.
            cache[decorType] = slotModels;

            if(AtticView == null)
            {
                return;
            }

            var prefabs = new global::System.Collections.Generic.Dictionary<int, GameObject>();
            foreach (int id in slotModels.Keys)
                prefabs.Add(id, ItemPrefabsDb.GetPrefab(slotModels[id]));

            AtticView.SetView(decorType, slotModels, prefabs);
        }

        public void SetTextures(DecorType decorType, global::System.Collections.Generic.Dictionary<int, string> slotTextures)
        {
            // Only Frame is cached or applied. Calls for any other type are
            // ignored.
            if (decorType != DecorType.Frame)
                return;

            cacheTextures[decorType] = slotTextures;
            global::System.Collections.Generic.Dictionary<int, UIAtlas> atlases = new global::System.Collections.Generic.Dictionary<int, UIAtlas>();
            foreach (int id in slotTextures.Keys)
                atlases.Add(id, AtlasList.GetAtlasByTextureName(slotTextures[id]));

            if (AtticView != null)
                AtticView.SetTextures(decorType, slotTextures, atlases);
        }

        public void SetTextures(DecorType decorType, global::System.Collections.Generic.Dictionary<int, Texture> slotTextures)
        {
            if (decorType != DecorType.Vase)
                return;

            cacheVaseTextures[decorType] = slotTextures;

            if (AtticView != null)
                AtticView.SetTextures(decorType, slotTextures);
        }

        /// <summary>
        /// The view must be attached first; otherwise an error is logged and neither the state nor
        /// the lighting changes.
        /// </summary>
        public void SetState(bool isActive)
        {
            if (AtticView == null)
            {
                Debug.LogError("AtticView is not initilized");
                return;
            }
            _state = isActive == false ? AtticEditorModeState.Disable : AtticEditorModeState.Enable;
            // Lighting is switched before the view, and both follow the same flag.
            IlluminationController.SetAtticIllumination(isActive);
            AtticView.SwitchActive(isActive);
        }

        public void SetModel(DecorType decorType, int slotIndex, string itemID)
        {
            // SetView must already have run for this decor type, or the outer dictionary lookup
            // throws KeyNotFoundException.
            cache[decorType][slotIndex] = itemID;

            if (AtticView == null)
            {
                return;
            }

            AtticView.SetModel(decorType, slotIndex, itemID, ItemPrefabsDb.GetPrefab(itemID));
        }

        /// <summary>
        /// SetView must already have run for this decor type; removing a slot that is not present
        /// does nothing.
        /// </summary>
        public void ClearModel(int slotIndex, DecorType decorType)
        {
            // Without a view, only the cache is updated here.
            cache[decorType].Remove(slotIndex);
            if (AtticView == null)
            {
                return;
            }
            AtticView.ClearView(slotIndex, decorType);
        }

        public void SetTexture(DecorType decorType, int slotIndex, string itemID)
        {
            // An earlier SetTextures call is needed for this type, and since that call only stores
            // Frame, any other type throws KeyNotFoundException here.
            cacheTextures[decorType][slotIndex] = itemID;

            if (AtticView == null)
            {
                return;
            }
            AtticView.SetTexture(decorType, slotIndex, AtlasList.GetAtlasByTextureName(itemID), itemID);
        }

        public void SetTexture(DecorType decorType, int slotIndex, Texture texture)
        {
            // As with frames, only Vase has an inner dictionary, set up by the Texture SetTextures
            // overload.
            cacheVaseTextures[decorType][slotIndex] = texture;

            if (AtticView == null)
            {
                return;
            }

            AtticView.SetTexture(decorType, slotIndex, texture);
        }

        public void ZoomOut()
        {
            // Requires InitializeView to have run first.
            AtticView.ZoomOutCamera();
        }

        private void OnSlotClick(int id, DecorType type)
        {
            SlotClicked(id, type);
        }

        private void OnStartZoomMethod()
        {
            OnStartZoom();
        }
        private void OnFinishZoomOutMethod()
        {
            OnFinishZoomOut();
        }
    }
}
