/*
 * Reports its point to the mediator each time the object is enabled, as if it had been clicked.
 * This lets showing a screen advance a tutorial step that is waiting on that point.
 */
using DRARITEC.Patrol.Data.RuntimeCache;
using DRARITEC.Patrol.System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HilightPointClickOnShow : SceneObject, IDependent
    {
        [SerializeField]
        private PointName _name;

        [Dependency]
        public IHighlightMediator HighlightMediator { get; set; }


        public void OnInjected()
        {

        }

        void OnEnable()
        {
            HighlightMediator.PointNoticed(_name);
        }

        private void OnDestroy()
        {

        }

     
    }
}
