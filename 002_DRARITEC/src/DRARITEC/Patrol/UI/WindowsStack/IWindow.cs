/*
 * Both events pass the window itself, so a single handler can serve many windows.
 */
using System;

namespace DRARITEC.Patrol.UI.WindowsStack
{
    public interface IWindow
    {
        event Action<IWindow> OnStartOpeningWindow;
        event Action<IWindow> OnClosingWindow;

        bool Shown { get; set; }

        void SetLayer(int layer);
        void Hide();
    }
}
