/*
 * Picks a random free point of interest for a character type from those found under this object in
 * Awake. The point and every point in its cluster must have no character, and its IgnoreList must
 * not contain the type.
 */
using System.Linq;
using DRARITEC.Generic.Extensions;
using DRARITEC.Patrol.Interactivity.Character;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem
{
    public class PointOfInterestController : MonoBehaviour
    {
        private PointOfInterest[] _pointsOfInterest;

        private void Awake()
        {
            _pointsOfInterest = GetComponentsInChildren<PointOfInterest>();
        }

        public PointOfInterest NextPointOfInterest(CharacterType characterType)
        {
            return _pointsOfInterest.Where(
                p => p.Character == null && p.IgnoreList.Contains(characterType) == false &&
                     p.PoiClaster.All(c => c.Character == null)
            ).RandomElement();
        }
    }
}
