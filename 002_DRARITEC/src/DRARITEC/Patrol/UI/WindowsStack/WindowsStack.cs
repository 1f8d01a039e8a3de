/*
 * Keeps an ordered stack of open windows and assigns each window a layer equal to its position.
 * Register subscribes to a window's open and close events, so opening pushes the window to the top
 * and closing removes it and renumbers the rest. Windows also carry a group name, which lets
 * HideGroups close every open window in the named groups at once, while HideUpper closes only the
 * top one.
 */
namespace DRARITEC.Patrol.UI.WindowsStack
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using UnityEngine;

    public class WindowsStack : IWindowsStack
    {
        private const string _defaultGroup = "DefaultGroup";

        #region Fields

        /// <summary>
        /// List order is layer order: index 0 is the bottom layer, and the last element is the top
        /// window.
        /// </summary>
        private readonly List<IWindow> _windowsStack = new List<IWindow>();
        /// <summary>
        /// Also serves as the registry of windows: a window is registered exactly when it is a key
        /// here.
        /// </summary>
        private readonly Dictionary<IWindow, string> _windowsGroups = new Dictionary<IWindow, string>();
        /// <summary>
        /// Holds each group name once, in the order it was first registered. Names are never
        /// removed, even after their windows are unregistered.
        /// </summary>
        private readonly List<string> _groups = new List<string>();

        #endregion

        #region Properties

        public IEnumerable<string> Groups
        {
            get
            {
                return _groups;
            }
        }

        #endregion

        #region Methods

        #region Interface methods

        public void Register(IWindow window, string groupName = _defaultGroup)
        {
            if (!_windowsGroups.ContainsKey(window))
            {
                _windowsGroups.Add(window, groupName);
                if (!_groups.Contains(groupName))
                { 
                    _groups.Add(groupName);
                }

                window.OnStartOpeningWindow += AddToStack; 
                window.OnClosingWindow += RemoveFromStack;

                // A window that is already visible has missed its opening event, so it is pushed
                // here directly.
                if (window.Shown)
                { 
                    AddToStack(window);
                }
            }
            else
            {
                Debug.LogError(window + " already registred");
            }
        }

        /// <summary>
        /// The window is removed from _windowsStack but not from _groups here, and HideGroups looks up
        /// every stacked window in _windowsGroups.
        /// </summary>
        public void Unregister(IWindow window)
        {
            if (_windowsGroups.ContainsKey(window))
            {
                _windowsGroups.Remove(window);
                window.OnStartOpeningWindow -= AddToStack;
                window.OnClosingWindow -= RemoveFromStack;
                RemoveFromStack(window);
            }
            else
            {
                Debug.LogError(window + " is not registred");
            }
        }

        /// <summary>
        /// Hides only the topmost window. An empty stack is ignored.
        /// </summary>
        public void HideUpper()
        {
            if (_windowsStack.Count > 0)
            { 
                _windowsStack[_windowsStack.Count - 1].Hide();
            }
        }

        public void HideGroups(params string[] groupName)
        {
            foreach (var gName in groupName)
            { 
                // ToList takes a snapshot first. If Hide leads to OnClosingWindow, RemoveFromStack
                // changes _windowsStack, and the snapshot keeps that change out of the running
                // loop.
                var forHide = _windowsStack.Where(x => _windowsGroups[x] == gName).ToList();
                foreach (var window in forHide)
                { 
                    window.Hide();
                }
            }
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Adds the window to stack.
        /// </summary>
        /// <param name="window">The window.</param>
        private void AddToStack(IWindow window)
        {
            // A window reopened while already on the stack moves to the top. For example, with [A,
            // B, C] on layers 0, 1, 2, reopening A removes it so that B and C become 0 and 1, and
            // A then gets layer 2.
            if (_windowsStack.Contains(window))
            {
                this.RemoveFromStack(window);
            }

            window.SetLayer(_windowsStack.Count);
            _windowsStack.Add(window);
        }

        private void RemoveFromStack(IWindow window)
        {
            _windowsStack.Remove(window);
            // Renumbers after every removal so layers stay contiguous from 0 with no gaps.
            for (var i = 0; i < _windowsStack.Count; i++)
            {
                _windowsStack[i].SetLayer(i);
            }
        }

        #endregion

        #endregion
    }
}
