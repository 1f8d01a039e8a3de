/*
 * Base for attic tutorial sub-states: the public Start stores the strategy's context and then
 * calls the subclass's Start, so _context is set before any subclass code runs.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Tutorial;
using System;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public abstract class SubStateBase : IDisposable, IHSState
    {
        protected abstract void Start();

        public abstract void Dispose();

        protected IHSStateAsContext _context;

        protected SubStateBase()
        {
        }

        public void Start(IHSStateAsContext stateContext)
        {
            _context = stateContext;
            Start();
        }

        protected void ShowHintWithComplete(TutorialMessage message)
        {
            // The hint is spoken by NPC_Alyonka, with its text looked up in the context's text
            // database.
            _context.DialogueMediator.ShowMessage(InteractiveObjectID.NPC_Alyonka,
                _context.TextDB.GetMessageData(message).MessageText, false, false, false);
        }
    }
}
