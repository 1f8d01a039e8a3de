using System;

namespace DRARITEC.Patrol.UI
{
    // Корневой элемент айтемов GUI
    // Задает порядок вызова Initialize всех GUI панелей и дает
    // возможность прятать все панели при UI-mockscreen
    public interface IGuiRoot
	{
        /// <summary>
        /// Both events carry the panel id, so one handler can serve every panel.
        /// </summary>
        event Action<GuiPanelID> GuiPanelShown;
        event Action<GuiPanelID> GuiPanelHidden;

        void HideAll();

        void Show(GuiPanelID guiPanelId);
        void Hide(GuiPanelID guiPanelId);

        /// <summary>
        /// Untyped scratch slots on the shared root, readable and writable by any holder.
        /// </summary>
        string StringTemp { get; set; }
        int IntTemp { get; set; }

        // Разрешен ли ввод игрока. Управляется панелями на момент создания ТВ ролика 
        bool IsInputEnabled { get; set; }

    }
}
