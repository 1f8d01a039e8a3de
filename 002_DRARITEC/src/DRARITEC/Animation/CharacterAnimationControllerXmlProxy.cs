/*
 * XML-serialisable mirrors of a controller's sound events and composite effect events, used to
 * back them up and restore them. The root proxy copies the matching events out of a
 * BaseAnimationController into two lists. Each item proxy holds plain timing values plus either a
 * sound or an effect name with mount point names. LoadSettings runs the other way: it builds fresh
 * event objects and rebinds them to the controller's transform, because scene references are not
 * written to the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DRARITEC.Audio;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Animation
{
    public class CharacterAnimationControllerXmlProxy
    {
        #region SERIALIZED FIELDS

        [XmlAttribute("Name")]
        public string Name;

        [XmlArray("AudioEvents")]
        public List<AudioEventProxy> AudioEvents = new List<AudioEventProxy>();
        [XmlArray("CompositeFXEvents")]
        public List<CompositeFXProxy> CompositeFXEvents = new List<CompositeFXProxy>();

        #endregion

        #region CONSTRUCTORS AND INITIALIZATION METHODS

        public CharacterAnimationControllerXmlProxy()
        {
        }

        /// <summary>
        /// Only SoundAnimationEvent and CompositeFXEvent instances are copied; any other kind of
        /// IAnimationEvent on the controller is left out of the backup.
        /// </summary>
        public CharacterAnimationControllerXmlProxy(string name, BaseAnimationController controller)
        {
            Name = name;

            AddAudioEvents(controller.AnimationEvents.OfType<SoundAnimationEvent>());
            AddCompositeFxEvents(controller.AnimationEvents.OfType<CompositeFXEvent>());

            Debug.Log(string.Format("Made a backup for \"{0}\".", controller.name));
        }

        public void LoadSettings(ref BaseAnimationController controller)
        {
            // Replaces the controller's event list rather than merging into it. After restore the
            // list holds the audio events first, then the composite effects, each in file order,
            // and any events it held before are gone.
            controller.AnimationEvents = new List<IAnimationEvent>();
            foreach (var p in AudioEvents)
            {
                var s = new SoundAnimationEvent();
                p.LoadSettings(ref s, controller.transform);
                controller.AnimationEvents.Add(s);
            }

            foreach(var p in CompositeFXEvents)
            {
                var c = new CompositeFXEvent();
                p.LoadSettings(ref c, controller.transform);
                controller.AnimationEvents.Add(c);
            }

            Debug.Log(string.Format("Restored events count: {0} audio, {1} composite fx", AudioEvents.Count, CompositeFXEvents.Count));
            Debug.Log(string.Format("\"{0}\" restored from backup.", controller.name));
        }

        #endregion

        private void AddAudioEvents(IEnumerable<SoundAnimationEvent> events)
        {
            foreach(var e in events)
            {
                AudioEvents.Add(new AudioEventProxy(e));
            }
        }

        private void AddCompositeFxEvents(IEnumerable<CompositeFXEvent> events)
        {
            foreach(var e in events)
            {
                CompositeFXEvents.Add(new CompositeFXProxy(e));
            }
        }
    }

    [XmlType("AudioEvent")]
    public class AudioEventProxy
    {
        #region SERIALIZED FIELDS

        [XmlAttribute("AnimationName")]
        public string AnimName;

        [XmlAttribute("TimeToPlay")]
        public float TimeToPlay;
        [XmlAttribute("Sound")]
        public Sound Sound;

        /// <summary>
        /// Defaults to -1, so a file without this attribute yields no stop handler, matching the
        /// controller's rule that a negative value means no stop.
        /// </summary>
        [XmlAttribute("TimeToStop")]
        public float TimeToStop = -1;

        #endregion

        #region CONSTRUCTORS AND INTIALIZATION METHODS

        public AudioEventProxy()
        {
        }

        public AudioEventProxy(SoundAnimationEvent parent)
        {
            AnimName = parent.AnimationName;
            TimeToPlay = parent.TimeToPlay;
            TimeToStop = parent.TimeToStop;
            Sound = parent.Sound;
        }

        public void LoadSettings(ref SoundAnimationEvent target, Transform controllerTransform)
        {
            target.AnimationName = AnimName;
            target.TimeToPlay = TimeToPlay;
            target.TimeToStop = TimeToStop;
            target.Sound = Sound;

            // Every restored sound targets the controller's own game object, whatever the original
            // event targeted.
            target.TargetGameObject = controllerTransform.gameObject;
        }

        #endregion
    }

    [XmlType("CompositeFX")]
    public class CompositeFXProxy
    {
        #region SERIALIZED FIELDS

        [XmlAttribute("AnimationName")]
        public string AnimName;

        [XmlAttribute("TimeToPlay")]
        public float TimeToPlay;
        /// <summary>
        /// Has no default, so a missing attribute deserialises as 0, which the controller registers
        /// as a stop at time 0 because only negative values skip the stop.
        /// </summary>
        [XmlAttribute("TimeToStop")]
        public float TimeToStop;

        [XmlAttribute("FXName")]
        public string FXName;
        /// <summary>
        /// Mount points are kept as transform names and resolved again by name on load.
        /// </summary>
        [XmlAttribute("MountPoints")]
        public string[] MountPoints;

        #endregion

        #region CONSTRUCTORS AND INTIALIZATION METHODS

        public CompositeFXProxy()
        {
        }

        public CompositeFXProxy(CompositeFXEvent parent)
        {
            AnimName = parent.AnimationName;
            TimeToPlay = parent.TimeToPlay;
            TimeToStop = parent.TimeToStop;
            FXName = parent.FXName;
            // Names are stored in index order so that LoadSettings can put each one back into the
            // same slot.
            MountPoints = new string[parent.MountPointsCount];
            for (int i = 0; i < parent.MountPointsCount; ++i)
                MountPoints[i] = parent.GetMountPoint(i).name;
        }

        public void LoadSettings(ref CompositeFXEvent target, Transform controllerTransform)
        {
            target.AnimationName = AnimName;
            target.TimeToPlay = TimeToPlay;
            target.TimeToStop = TimeToStop;

            target.FXName = FXName;

            int i = 0;
            // Mount point i in the file goes to slot i on the target, found by searching the
            // controller's hierarchy for a child with that name.
            foreach(var mp in MountPoints)
            {
                target.SetMountPoint(i++, controllerTransform.gameObject.FindChildRecoursively(mp));
            }

            // The effect container is not saved; at load time it is taken as the first FXContainer
            // under the controller.
            target.FXContainer = controllerTransform.GetComponentInChildren<FXContainer>();

        }

        #endregion
}
}
