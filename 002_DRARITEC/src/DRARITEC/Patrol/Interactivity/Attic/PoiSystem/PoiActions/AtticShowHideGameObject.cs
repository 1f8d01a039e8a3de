/*
 * Sets every listed GameObject active or inactive as a character enters or leaves the point of
 * interest, using the two configured states; the required PointOfInterest collects this action and
 * calls it.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions
{
    [RequireComponent(typeof(PointOfInterest))]
    public class AtticShowHideGameObject : MonoBehaviour, IPoiAction
    {
        [SerializeField] private GameObject[] _gameObjects;
        [SerializeField] private Boolean _onEnterSetState;
        [SerializeField] private Boolean _onLeaveSetState;

        public void OnEnter(CharacterAtticAgent character)
        {
            foreach (var go in _gameObjects)
                go.SetActive(_onEnterSetState);
        }

        public void OnLeave(CharacterAtticAgent character)
        {
            foreach (var go in _gameObjects)
                go.SetActive(_onLeaveSetState);
        }
    }
}
