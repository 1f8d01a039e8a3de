/*
 * Click subscription and unsubscription both take an action and a PointName, and particles are
 * switched per point.
 */
using System;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IStrategyContext
    {
        void SubscribeForClickEvent(Action action, PointName pointToClick);
        void UnSubscribeForClickEvent(Action action, PointName pointToClick);
        void SetParticlesEnabled(PointName name, bool toTrue);
    }
}
