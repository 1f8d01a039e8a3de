/*
 * Watches the Escape key and quits the application only when no back-button handlers are
 * registered. Handlers are kept in a list used as a stack, so callers can ask whether a given
 * handler was added last.
 */
using DRARITEC.Patrol.Warning;
using System.Collections.Generic;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class ExitButton : SceneObject
    {
        [Dependency]
        public AllertHelper AllertHelper {get; private set;}

        /// <summary>
        /// Registration order matters: the last entry is treated as the head.
        /// </summary>
        List<BackButtonInvoker> _backButtonInvokers = new List<BackButtonInvoker>();

        public void AddBackButton(BackButtonInvoker button)
        {
            _backButtonInvokers.Add(button);
        }

        public void RemoveBackButton(BackButtonInvoker button)
        {
            _backButtonInvokers.Remove(button);
        }

        /// <summary>
        /// True only when the button is the most recently added entry; an empty list gives false.
        /// </summary>
        public bool IsOnHead(BackButtonInvoker button)
        {
            if(_backButtonInvokers.Count <= 0)
                return false;

            if(_backButtonInvokers[_backButtonInvokers.Count - 1] == button)
                return true;

            return false;
        }

        void Update()
        {
            // With any invoker registered, Escape does nothing here.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (_backButtonInvokers.Count == 0)
                {
                    CloseApplication();
                }
            }
        }

        void CloseApplication()
        {
            Application.Quit();
        }
    }
}
