/*
 * Tracks which spline stop points are taken: points are handed out in array order, marked busy one
 * at a time and freed all at once.
 */
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;

namespace DRARITEC.Patrol.Environment
{
    public class StopManager : MonoBehaviour
    {
        [SerializeField]
        private CurvyPointView[] _stopPointList;

        public void SetPointBusy(CurvySplineSegment point)
        {
            // Throws if the point is not in the list, since First finds no match.
            _stopPointList.First(x => x.Point == point).IsBusy = true;
        }

        public void SetAllPointFree()
        {
            foreach (var point in _stopPointList)
            {
                point.IsBusy = false;
            }
        }

        public CurvySplineSegment GetFreePoint()
        {
            var freePoint = _stopPointList.FirstOrDefault(x => x.IsBusy == false);
            if (freePoint != null)
            {
                return freePoint.Point;
            }

            // With every point busy the first point is returned again; an empty list throws here.
            return _stopPointList.First().Point;
        }
    }
}
