/*
 * Scene-object tap handler that turns a tap on its object into an event carrying its own
 * GameObject. A long tap raises OnLongTap, and every other tap type raises OnTap.
 */
namespace DRARITEC.Patrol.UserInput.TouchHandler
{
    using global::System;
    using UnityDI.SceneObjectBinding;

    using UnityEngine;

    using DRARITEC.Patrol.UserInput.TouchProcessor;

    public class ActionTapProcessor : SceneObject, ITapProcessor
    {
        public event Action<GameObject> OnTap
        {
            add
            {
                _onTap += value;
            }

            remove
            {
                _onTap -= value;
            }
        }

        public event Action<GameObject> OnLongTap
        {
            add
            {
                _onLongTap += value;
            }

            remove
            {
                _onLongTap -= value;
            }
        }

        /// <summary>
        /// Both start as empty delegates, so ProcessTap can invoke them without a null check.
        /// </summary>
        private Action<GameObject> _onTap = x => { };

        private Action<GameObject> _onLongTap = x => { };

        public void ProcessTap(TapType tapType)
        {
            // Every tap type except LongTap is treated as a normal tap.
            var tapAction = tapType != TapType.LongTap ? _onTap : _onLongTap;
            tapAction(base.gameObject);
        }
    }
}
