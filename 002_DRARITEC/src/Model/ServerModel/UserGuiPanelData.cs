/*
 * Record holding a GuiPanelData string and the user id.
 */
namespace Model.ServerModel
{
    public class UserGuiPanelData : UserData
    {
        public string GuiPanelData;
    }
}
