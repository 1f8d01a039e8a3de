/*
 * Highlight point contract: its PointName, a click event, and a way to switch particles on or off.
 */
using System;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHPoint
    {
        PointName Name { get; }
        event Action OnClick;
        void SetParticlesEnabled(bool toTrue);
    }
}
