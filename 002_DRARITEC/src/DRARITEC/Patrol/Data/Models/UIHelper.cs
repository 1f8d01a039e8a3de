/*
 * Relays window openings: WindowOpened re-raises the given window through WindowWasOpened for any
 * listeners.
 */
using UnityDI;
using System;
using DRARITEC.Patrol.QuestScenarios;



namespace DRARITEC.Patrol.Data.Models
{
    public sealed class UIHelper : IDependent
    {
        public event Action<UIWindow> WindowWasOpened = (UIWindow x) => { };

        public UIHelper()
        {
        }

        public void OnInjected()
        {

        }


        public void WindowOpened(UIWindow window)
        {
            WindowWasOpened(window);
        }


    }

}
