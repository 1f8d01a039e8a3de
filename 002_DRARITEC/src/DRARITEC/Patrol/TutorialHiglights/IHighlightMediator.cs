/*
 * ParticlesEnableChanged passes a PointName and a bool, while IsParticlesActiveFor queries the
 * particle state of one point.
 */
using System;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHighlightMediator
    {
        event Action<PointName, bool> ParticlesEnableChanged;
        bool IsParticlesActiveFor(PointName name);
        void PointNoticed(PointName name);
    }
}
