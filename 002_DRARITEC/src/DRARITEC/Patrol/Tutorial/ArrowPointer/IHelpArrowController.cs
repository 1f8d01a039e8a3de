using System;
using DRARITEC.Patrol.InteractiveObject;
using UnityEngine;

namespace DRARITEC.Patrol.Tutorial.ArrowPointer
{
    // Работа со стрелкой-указателем
    public interface IHelpArrowController
    {
        /// <summary>
        /// Fires when the enabled state changes. Read IsArrowEnabled and ArrowTarget for the new
        /// state.
        /// </summary>
        event Action OnEnableChanged;

        // Включена ли сейчас стрелка
        bool IsArrowEnabled { get; }

        // Точка назначения стрелки
        Vector3 ArrowTarget { get; }

        // Включить отображение стрелки
        void EnableArrow(InteractiveObjectID interactiveObject);

        // Выключить стрелку
        void DisableArrow();
    }
}
