/*
 * Pairs a spline control point with a busy flag that StopManager sets and clears.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

namespace DRARITEC.Patrol.Environment
{
    public class CurvyPointView: MonoBehaviour
    {
        [SerializeField]
        public CurvySplineSegment Point;
        public bool IsBusy;
    }
}
