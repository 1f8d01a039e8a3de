// Stand-in for PlayMaker: an FSM definition kept as an asset (X.asset.json with a "fsm" field).
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Its fsm holds the definition; a PlayMakerFSM given this template runs a copy of it. The
/// template's own fsm can be read (variables, states and their actions) but is never run.
/// </summary>
public class FsmTemplate : ScriptableObject
{
	public Fsm fsm = new Fsm();
}
