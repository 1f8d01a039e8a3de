/*
 * Marks a spot in the attic that one character at a time can occupy. Outside code stores the
 * character in Character, and Enter and Leave then forward that character to every IPoiAction on
 * the same GameObject. The cluster, exit point, leave percentage and timer range are only exposed
 * as data for callers. The controller treats the spot as busy while it or any cluster member has a
 * character.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions;
using DRARITEC.Patrol.Interactivity.Character;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem
{
    public class PointOfInterest : MonoBehaviour
    {
        public PointOfInterestType Type;
        public CharacterType[] IgnoreList;

        [SerializeField, Range(0, 100)] private float _leavePercentage;
        [SerializeField, Range(4, 120)] private int _timerMin;
        [SerializeField, Range(5, 120)] private int _timerMax;
        [SerializeField] private Transform _exitPoint;
        [SerializeField] private PointOfInterest[] _poiClaster;

        /// <summary>
        /// Filled once in Start from GetComponents, so actions added to the GameObject later are
        /// not called, and Enter or Leave need Start to have run.
        /// </summary>
        private List<IPoiAction> _actions;
        private CharacterAtticAgent _character;

        public Transform ExitPoint => _exitPoint;

        public CharacterAtticAgent Character
        {
            get => _character;
            set => _character = value;
        }

        public PointOfInterest[] PoiClaster => _poiClaster;

        public float LeavePercentage => _leavePercentage;
        public int TimerMin => _timerMin;
        public int TimerMax => _timerMax;

        private void Start()
        {
            _actions = new List<IPoiAction>(GetComponents<IPoiAction>());
        }

        public void Enter()
        {
            // Without a character no action runs; the call only logs an error.
            if (Character != null) {
                foreach (var action in _actions)
                    action.OnEnter(Character);
            }
            else {
                Debug.LogError("Poi has no character attached on enter!");
            }
        }

        public void Leave()
        {
            if (Character != null) {
                foreach (var action in _actions)
                    action.OnLeave(Character);
            }
            else {
                Debug.LogError("Poi has no character attached on leave!");
            }
        }

        /// <summary>
        /// Editor markers: a blue dot and red facing ray for the spot, and a green dot and yellow
        /// ray for the exit when one is set.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, 0.1f);
            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, transform.forward * 0.5f);

            if (_exitPoint != null) {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(_exitPoint.position, 0.05f);
                Gizmos.color = Color.yellow;
                Gizmos.DrawRay(_exitPoint.position, _exitPoint.forward * 0.3f);
            }
        }
    }
}
