/*
 * Drives a character's animation events from its Animator. On the first Awake or Update it
 * restores the event list from an XML backup, then registers each event's enter, play, optional
 * stop and leave callbacks on an AnimatorStateHandler. Each Update may feed a random value to the
 * Animator and then lets the handler check state progress. Disable and OnDestroy call Leave on
 * every event, and Reinitialize makes the next Update rebuild the handler from the current event
 * list.
 */
using DRARITEC.Audio;
using DRARITEC.Unity.AnimationUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Animation
{
    /// <summary>
    /// Менеджер анимаций.
    /// </summary>
    public class BaseAnimationController : SceneObject
    {

        private Animator _animator;
        private bool _inited;

        [SerializeField]
        private List<IAnimationEvent> _animationEvents = new List<IAnimationEvent>();

        [SerializeField]
        private bool _randomize = true;

        /// <summary>
        /// Hash of the Animator float parameter "Random", computed once so that Update does not
        /// hash the string every frame.
        /// </summary>
        private int _animatorHashRandom = Animator.StringToHash("Random");

        /// <summary>
        /// События анимации.
        /// </summary>
        public List<IAnimationEvent> AnimationEvents
        {
            get
            {
                return _animationEvents;
            }

            set
            {
                _animationEvents = value;
            }
        }

        /// <summary>
        /// Обработчик статуса анимации.
        /// </summary>
        protected AnimatorStateHandler Handler { get; set; }

        /// <summary>
        /// Аниматор объекта.
        /// </summary>
        protected Animator Animator
        {
            get
            {
                // Looked up lazily in this object and its children, then cached. When no Animator
                // exists, the error is logged and null is returned, so every later access searches
                // again.
                if (_animator == null)
                {
                    _animator = GetComponentInChildren<Animator>();
                    if (_animator == null)
                    {
                        Debug.LogError("Component \"Animator\" not found!");
                    }
                }

                return _animator;
            }
        }

        /// <summary>
        /// Инициализация.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            // Update also calls TryInit, so initialisation happens in whichever of the two runs
            // first.
            TryInit();
        }

        /// <summary>
        /// Включение компонента.
        /// </summary>
        public void Enable()
        {

            this.enabled = true;
        }

        /// <summary>
        /// Выключение анимации.
        /// </summary>
        public void Disable()
        {
            this.enabled = false;

            // Leave runs for every event in the list, including events whose animation never
            // started.
            AnimationEvents
                .ForEach((ae) =>
                {
                    ae.Leave();
                });
        }

        /// <summary>
        /// Изменение состояния во время выполнения программы.
        /// </summary>
        public void Update()
        {
            TryInit();

            // Writes a fresh value in [0, 1] every frame before the handler runs, so Animator
            // transitions that read "Random" see a new roll each frame.
            if (_randomize)
            {
                Handler.Animator.SetFloat(_animatorHashRandom, UnityEngine.Random.value);
            }

            Handler.Update();
        }

        private void TryInit()
        {
            if (!_inited)
            {
                Init();
                _inited = true;
            }
        }

        /// <summary>
        /// Инициализация.
        /// </summary>
        protected virtual void Init()
        {
            // Must come before the handler is built: restoring replaces AnimationEvents, and the
            // loop below registers callbacks only for the list that exists at this point.
            RestoreFromBackup();

            Handler = new AnimatorStateHandler(Animator);

            AnimationEvents
                .ForEach((evt) =>
                {
                    Handler.AddEnterHandler(evt.AnimationName, evt.Enter);
                    Handler.AddHandler(evt.AnimationName, evt.Play, evt.TimeToPlay);

                    // A negative TimeToStop means the event has no stop point; zero or more
                    // registers Stop at that time.
                    if (evt.TimeToStop >= 0)
                    {
                        Handler.AddHandler(evt.AnimationName, evt.Stop, evt.TimeToStop);
                    }

                    Handler.AddLeaveHandler(evt.AnimationName, evt.Leave);
                });
        }

        public void BackupSettings()
        {
        }

        public void RestoreFromBackup()
        {
            AnimationXMLSerializer.RestoreSettings<BaseAnimationController>(this);

            // Sound events that have no target, such as ones set up in the scene rather than
            // restored from the backup, fall back to this controller's game object.
            foreach (SoundAnimationEvent ae in AnimationEvents
                                                .OfType<SoundAnimationEvent>()
                                                    .Where(ae => ae.TargetGameObject == null))
                ae.TargetGameObject = gameObject;
        }

        public void Reinitialize()
        {
            // Only clears the flag. The next Update, not Awake, runs Init again, which restores
            // from backup and replaces Handler with a new one.
            _inited = false;
        }

        public void OnDestroy()
        {
            Disable();
        }
    }
}
