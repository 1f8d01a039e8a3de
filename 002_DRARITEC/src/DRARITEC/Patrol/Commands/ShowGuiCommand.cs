/*
 * Shows one GUI panel by id and completes at once; Undo hides the same panel.
 */
using System;
using DRARITEC.Patrol.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class ShowGuiCommand : ICommand
    {
        private readonly GuiPanelID _guiPanelId;

        public ShowGuiCommand(GuiPanelID guiPanelId)
        {
            SceneObject.Builder.BuildUp(this);
            _guiPanelId = guiPanelId;
        }

        [Dependency]
        public IGuiRoot GuiRoot { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so raising Done() with no subscribers does not throw a
        /// null reference.
        /// </summary>
        public event Action Done = () => { };

        public void Execute()
        {
            GuiRoot.Show(_guiPanelId);
            Done();
        }

        public void Undo()
        {
            GuiRoot.Hide(_guiPanelId);
        }
    }
}
