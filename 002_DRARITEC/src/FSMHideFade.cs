/*
 * PlayMaker action that starts hiding the fade on enter and finishes the state when FaderMediator
 * raises FadeComplete. It unsubscribes on completion and on exit.
 */
using DRARITEC.Patrol.PlayMakerExtensions;
using DRARITEC.Patrol.UI;
using HutongGames.PlayMaker;
using UnityDI;

public class FSMHideFade : DependencyStateAction
{
	[Dependency]
	public FaderMediator FaderMediator { private get; set; }

	public override void OnEnter()
	{
		FaderMediator.HideFade();
		// The handler is added after HideFade is called.
		FaderMediator.FadeComplete += OnFaderComplete;
	}

	void OnFaderComplete()
	{
		// Unsubscribes before Finish so the handler does not run again on a later fade.
		FaderMediator.FadeComplete -= OnFaderComplete;
		Finish();
	}

	public override void OnExit()
	{
		FaderMediator.FadeComplete -= OnFaderComplete;
	}
}
