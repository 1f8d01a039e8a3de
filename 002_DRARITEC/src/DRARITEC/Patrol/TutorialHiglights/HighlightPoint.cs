/*
 * Scene component for one highlight point. It shows or removes a particle effect when the mediator
 * toggles its PointName, and it reports clicks on its button to the mediator. OnInjected hooks
 * ParticlesEnableChanged and syncs with the current state, so a point spawned after its highlight
 * was turned on still shows particles. OnDestroy undoes both hooks.
 */
using DRARITEC.Patrol.Data.RuntimeCache;
using DRARITEC.Patrol.System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HighlightPoint : SceneObject, IDependent
    {
        [SerializeField]
        private PointName _name;

        [SerializeField] 
        private GameObject _anchorForParticles;

        [SerializeField] 
        private UIButton _buttonToListen;

        private GameObject _instancedParticles;
        private bool _particlesEnabled;

        [Dependency]
        public IHighlightMediator HighlightMediator { get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { get; set; }


        public PointName Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Created once and kept, so OnDestroy can remove the same instance from the button's
        /// onClick list.
        /// </summary>
        private EventDelegate _clickEvent;
       
        public void OnInjected()
        {
            if (_clickEvent == null)
            {
                _clickEvent = new EventDelegate(ClickedEvent);
                
            }

            _particlesEnabled = false;
            HighlightMediator.ParticlesEnableChanged += ParticlesEnableChanged;
            ParticlesEnableChanged(_name, HighlightMediator.IsParticlesActiveFor(_name));

            if (_buttonToListen != null)
            {
                _buttonToListen.onClick.Add(_clickEvent);
            }
        }

        public void OnDestroy()
        {
            if (_buttonToListen != null && _buttonToListen.onClick !=null)
            {
                _buttonToListen.onClick.Remove(_clickEvent);
            }

            HighlightMediator.ParticlesEnableChanged -= ParticlesEnableChanged;
        }

        private void ParticlesEnableChanged(PointName name, bool toTrue)
        {
            if (_name != name)
                return;

            // Acts only on a real change: enabling twice creates one effect, and disabling an
            // unlit point destroys nothing.
            if (!_particlesEnabled && toTrue)
            {
                CreateParticles();
                _particlesEnabled = true;
            }
            else if (_particlesEnabled && !toTrue)
            {
                _particlesEnabled = false;
                RemoveParticles();
            }
    
        }

        private void RemoveParticles()
        {
            Destroy(_instancedParticles);
            _instancedParticles = null;
        }

        private void CreateParticles()
        {
            var link = PrefabsProvider.HighlightParticles;
            // With no anchor set, the particles are parented to this point's own GameObject.
            // Either way they are centred on their parent.
            _instancedParticles = _anchorForParticles == null
                                      ? NGUITools.AddChild(gameObject, link.Value)
                                      : NGUITools.AddChild(_anchorForParticles, link.Value);
			_instancedParticles.transform.localPosition = Vector3.zero;
        }

        private void ClickedEvent()
        {
            // The mediator sees only the name, so any point sharing this name triggers the same
            // handlers.
            HighlightMediator.PointNoticed(_name);
        }
    }
}
