/*
 * A state is started with its context and ends through IDisposable's Dispose.
 */
using System;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHSState : IDisposable
    {
        void Start(IHSStateAsContext stateContext);
    }
}
