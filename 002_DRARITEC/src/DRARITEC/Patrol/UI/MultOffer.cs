/*
 * Shows a button that opens a fixed store page. It hides itself once pressed or while the
 * mobile-button control is off, and re-checks whenever the GUI controls manager reports a state
 * change.
 */
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class MultOffer : SceneObject, IInitializable
    {
        private const string GoogleLink = "https://play.google.com/store/apps/details?id=com.example.app";

        private const string AppleLink = "https://itunes.apple.com/app/id0000000000";

        private bool _pushed;

        [Dependency]
        public GuiControlsManager GuiControlsManager { get; set; }

        public void OpenPage()
        {
            // Marks the offer as used and hides it straight away.
            Application.OpenURL(GoogleLink);
            _pushed = true;
            UpdateView(GuiControlID.MobileButton, true);
        }

        private void UpdateView(GuiControlID guiControlId, bool val)
        {
            // Visible only while the MobileButton control state is on and the page has not been
            // opened by this instance; the arguments passed in are not read.
            gameObject.SetActive(GuiControlsManager.GetGuiControlState(GuiControlID.MobileButton) && _pushed == false);
        }

        public void Initialize()
        {
            GuiControlsManager.StateUpdated += UpdateView;
            UpdateView(GuiControlID.MobileButton, true);
        }
    }
}
