/*
 * Strategy that runs the attic customization tutorial as a chain of sub-states. It keeps the outer
 * strategy context and starts at EnterCustomSubState with its dialogue. It also serves as the
 * context each sub-state receives: it forwards click subscriptions and particle toggles to the
 * outer context and exposes the injected mediators and text database.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.UI;
using System;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSAtticCustomizeStrategy : IHSStateAsContext, IStrategy, IStrategyContext
    {
        [Dependency] public AtticCustomizationMediator AtticCustomizationMediator { get; set; }
        [Dependency] public DialogueMediator DialogueMediator { get; set; }
        [Dependency] public TextDB TextDB { get; set; }


        private IHSState _currentState;
        private IStrategyContext _ctx;

        public void Run(IStrategyContext context)
        {
            _ctx = context;
            SetState(new EnterCustomSubState(true));
        }

        public void Stop()
        {
            _currentState.Dispose();
        }

        public void SetState(IHSState state)
        {
            // The outgoing state is disposed first, so its handlers are detached before the next
            // state subscribes to the same mediators.
            if (_currentState != null)
                _currentState.Dispose();
            if (state == null)
            {
                UnityEngine.Debug.LogError("Next substate is null");
                return;
            }

            _currentState = state;
            _currentState.Start(this);
        }

        public void SubscribeForClickEvent(Action action, PointName pointToClick)
        {
            _ctx.SubscribeForClickEvent(action, pointToClick);
        }

        public void UnSubscribeForClickEvent(Action action, PointName pointToClick)
        {
            _ctx.UnSubscribeForClickEvent(action, pointToClick);
        }

        public void SetParticlesEnabled(PointName name, bool toTrue)
        {
            _ctx.SetParticlesEnabled(name, toTrue);
        }
    }
}
