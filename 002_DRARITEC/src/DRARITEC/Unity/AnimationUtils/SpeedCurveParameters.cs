/*
 * Serializable pair of an animation name and an AnimationCurve; the parameterless constructor
 * leaves both null so Unity's serializer can fill them.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
    [Serializable]
    public class SpeedCurveParameters {
        [SerializeField]public string AnimationName;
        [SerializeField]public AnimationCurve Curve;

        public SpeedCurveParameters() {
        }

        public SpeedCurveParameters(string animationName, AnimationCurve curve) {
            this.AnimationName = animationName;
            this.Curve = curve;
        }
    }
}
