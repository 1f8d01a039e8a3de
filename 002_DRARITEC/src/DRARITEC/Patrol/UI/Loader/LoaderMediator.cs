/*
 * Holds the loading overlay. Initialize creates the loader prefab under the UI root and leaves it
 * inactive, and after that Show and Hide only switch its active state.
 */
using DRARITEC.Patrol.System;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Loader
{
    public class LoaderMediator : IGuiPanel
    {
        [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }

		private GameObject _view;

        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.Loader; }
        }

        public void Initialize(Transform uiRoot)
        {
            _view = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Loader.Value);
            _view.SetActive(false);
        }

        public void Show()
        {
            _view.SetActive(true);
        }

        public void Hide()
        {
            _view.SetActive(false);
        }
    }
}
