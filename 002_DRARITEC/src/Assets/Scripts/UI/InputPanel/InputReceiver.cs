using System;
using UnityEngine;

namespace Assets.Scripts.UI.InputPanel
{
    /// <summary>
    /// Компонент, находящийся непосредственно на сцене и отправляющий входные сигналы в медиатор
    /// </summary>
    public class InputReceiver : MonoBehaviour
    {
        #region EventHandlers

        /// <summary>
        /// Сигнал нажатия
        /// </summary>
        public event Action<bool> Press = b => { };
        /// <summary>
        /// Сигнал движения по экрану
        /// </summary>
        public event Action<Vector2> Drag = v2 => { };
        /// <summary>
        /// Фокус на приложении
        /// </summary>
        public event Action<bool> OnFocus = b => { };
        #endregion

        #region Emits

        /// <summary>
        /// Посылает сигнал нажатия
        /// </summary>
        public void OnPress(bool isDown) {
            Press(isDown);
        }

        /// <summary>
        /// Посылает сигнал движения по экрану
        /// </summary>
        public void OnDrag(Vector2 delta) {
            Drag(delta);
        }

        /// <summary>
        /// Посылает сигнал "фокус возвращен"
        /// </summary>
        public void OnApplicationFocus(bool hasFocus)
        {
            OnFocus(hasFocus);
        }

        #endregion

    }
}
