/*
 * Holds the choose window's buttons and labels, and SetActiveFalse raises OnCloseWindow so the
 * owning panel can tear down its preview.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Attic
{
    public class CharacterChooseWindow: MonoBehaviour
    {
        public ActionUIButton ToTheRightButton;
        public ActionUIButton ToTheLeftButton;
        public ActionUIButton OkButton;
        public ActionUIButton BuyButton;

        [SerializeField]
        private UIButton CancelButton;

        [SerializeField]
        private UIButton backButton;

        [SerializeField]
        private UIButton _faderButton;

        public event Action OnCloseWindow = delegate {};

        public UILabel Cost;
        public UILabel Name;

        /// <summary>
        /// Only raises the event; deactivation is left to the subscribers.
        /// </summary>
        public void SetActiveFalse()
        {
            OnCloseWindow();
        }
    }
}
