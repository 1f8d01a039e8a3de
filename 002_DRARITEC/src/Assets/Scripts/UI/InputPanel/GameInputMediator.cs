using System;
using DRARITEC.Patrol.UI;
using UnityEngine;

namespace Assets.Scripts.UI.InputPanel
{
    /// <summary>
    /// Медиатор игрового ввода: не сам получает сигнал, а в сцене есть компонент, который это делает. 
    /// Медиатор регистрирует этот компонент и обрабатывает входящие сигналы. 
    /// ВНИМАНИЕ!!!
    /// Все посылы идут, если _inputEnable == true. 
    /// Выключить ввод нужно через медиатор: SetInputEnabled(bool).
    /// </summary>
    public class GameInputMediator : IGameUIInput, IGuiPanel
    {
        #region private fields

        private GameObject _instancedGI;

        private InputReceiver _receiver;

        #endregion

        #region public events

        /// <summary>
        /// Приближение пальцем. Возвращает изменение расстояния между пальцами
        /// </summary>
        public event Action<float> OnZoom = f => { };
        /// <summary>
        /// Движение пальца по экрану. Возвращает вектор смещения и текущую позицию в координатах экрана от 0 до 1! (x, y).
        /// </summary>
        public event Action<Vector2, Vector2> OnDrag = (v2, v22) => { };
        /// <summary>
        /// Нажатие пальца на игровой экран. Возвращает координаты от 0 до 1 (x, y).
        /// </summary>
        public event Action<Vector2> OnPressDown = vector2 => { };
        /// <summary>
        /// Отпускание пальца с игрового экрана. Возвращает координаты от 0 до 1 (x, y).
        /// </summary>
        public event Action<Vector2> OnPressUp = vector2 => { };
        /// <summary>
        /// Короткое нажатие. Возвращает координаты от 0 до 1 (x, y).
        /// </summary>
        public event Action<Vector2> OnSingleTap = vector2 => { };
        /// <summary>
        /// Возврат фокуса
        /// </summary>
        public event Action<bool> OnApplicationFocus = b => { };

        #endregion

        private bool _inputenabled = true;

        public void SetInputEnabled(bool toTrue)
        {
            _inputenabled = toTrue;
        }

        [UnityDI.Dependency]
        public DRARITEC.Patrol.System.PrefabsProvider PrefabsProvider { get; set; }


        #region IGuiPanel

        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.GameInput; }
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        /// <summary>
        /// The receiver is created only once, but the handlers are added on every call, so calling
        /// this twice doubles every event.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            if (_instancedGI == null)
            {
                _instancedGI = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.GameInput.Value);
                _receiver = _instancedGI.GetComponent<InputReceiver>();
            }

            if (_receiver == null)
            {
                Debug.LogError("Cant find Input Receiver component");
                return;
            }

            _receiver.Press += OnPress;
            _receiver.Drag += OnDragged;
            _receiver.OnFocus += OnFocus;
        }

        private void OnPress(bool isDown)
        {
            if (!_inputenabled)
            {
                return;
            }
            UICamera.MouseOrTouch touch = UICamera.currentTouch;
            if (touch == null)
            {
                Debug.LogError("touch is null!");
                return;
            }

            var pos = new Vector2(
                touch.pos.x / Screen.width,
                touch.pos.y / Screen.height);

            if (isDown) {
                OnPressDown(pos);
            } else {
                OnPressUp(pos);
            }

            // A release counts as a tap only when it comes within one second of the press and no
            // drag started on that touch.
            if (!isDown && touch.pressTime + 1f > Time.unscaledTime && !touch.dragStarted) {
                OnSingleTap(pos);
            }
        }

        private void OnDragged(Vector2 delta)
        {
            if (!_inputenabled)
            {
                return;
            }

            float width = Screen.width;
            float height = Screen.height;
            // With two or more touches, only the first two are compared and no drag is raised. The
            // value is the change in normalized distance, positive when the fingers spread.
            if(UICamera.activeTouches.Count > 1)
            {
                UICamera.MouseOrTouch firstTouch = UICamera.activeTouches[0];
                UICamera.MouseOrTouch secondTouch = UICamera.activeTouches[1];
                Vector2 firstCurrentPos = new Vector2(firstTouch.pos.x / width, firstTouch.pos.y / height);
                Vector2 secondCurrentPos = new Vector2(secondTouch.pos.x / width, secondTouch.pos.y / height);

                Vector2 firstPrevPos = new Vector2(firstTouch.lastPos.x / width, firstTouch.lastPos.y / height);
                Vector2 secondPrevPos = new Vector2(secondTouch.lastPos.x / width, secondTouch.lastPos.y / height);

                float newDistance = (firstCurrentPos - secondCurrentPos).magnitude;
                float prevDistance = (firstPrevPos - secondPrevPos).magnitude;
                OnZoom(newDistance - prevDistance);
            }
            else
            {
                // The delta is normalized by the screen size in the same way as positions. For
                // example, 108 pixels on a 1080-wide screen gives 0.1.
                Vector2 deltaNormalized = new Vector2(delta.x / width, delta.y / height);
                //требуем координаты в позиции
                Vector2 currPosition = UICamera.currentTouch.pos;
                Vector2 normalizedPos = new Vector2(currPosition.x / width, currPosition.y / height);
                OnDrag(deltaNormalized, normalizedPos);
            }
        }

        private void OnFocus(bool hasFocus)
        {
            OnApplicationFocus(hasFocus);
        }

        #endregion

    }
}
