/*
 * Windows are registered under a group name, and HideGroups accepts any number of names through
 * params.
 */
using System.Collections.Generic;

namespace DRARITEC.Patrol.UI.WindowsStack
{
    public interface IWindowsStack
    {
        IEnumerable<string> Groups { get; }

        void Register(IWindow window, string groupName);
        void Unregister(IWindow window);

        void HideUpper();
        void HideGroups(params string[] groupName);
    }
}
