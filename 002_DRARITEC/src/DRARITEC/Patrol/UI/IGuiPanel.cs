/*
 * Panel contract: its GuiPanelID, Show, Hide, and Initialize under a UI root Transform.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public interface IGuiPanel
    {
        GuiPanelID GuiPanelId { get; }

        void Show();
        void Hide();

        void Initialize(Transform uiRoot);
    }
}
