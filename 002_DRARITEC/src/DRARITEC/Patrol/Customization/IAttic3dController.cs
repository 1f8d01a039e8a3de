/*
 * 3D attic view contract. Its events report a clicked slot index with its DecorType, the start of
 * a zoom and the end of a zoom-out. Setters place models or textures per decor type and slot,
 * either one at a time by item ID or Texture, or all at once from dictionaries keyed by slot
 * index. InitializeView and DisposeView bind and release an AtticView.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Trade;
using UnityEngine;

namespace DRARITEC.Patrol.Customization
{
	public interface IAttic3DController
	{
		event Action<int, DecorType> SlotClicked;
		event Action OnStartZoom;
		event Action OnFinishZoomOut;
		
        void SetState(bool isActive);
		void SetModel (DecorType decorType, int slotIndex, string itemID);
		void SetView(DecorType decorType, Dictionary<int, string> slotModels);
		void SetTextures(DecorType decorType, Dictionary<int, string> slotTextures);
		void SetTextures(DecorType decorType, Dictionary<int, Texture> slotTextures);
		void ClearModel(int slotIndex, DecorType decorType);
		void SetTexture(DecorType decorType, int slotIndex, string itemID);
		void SetTexture(DecorType decorType, int slotIndex, Texture texture); 

		void ZoomOut();
		void InitializeView(AtticView atticView);
		void DisposeView(AtticView atticView);
	}
}
