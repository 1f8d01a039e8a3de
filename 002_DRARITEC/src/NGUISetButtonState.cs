/*
 * Turns an NGUI button on or off by switching its collider and its visual state, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class NGUISetButtonState : FsmStateAction {

	[RequiredField]
	public FsmGameObject uiButton;
	[RequiredField]
	public bool enable;

	public override void OnEnter() {
		var collider = uiButton.Value.GetComponent<Collider>();
		// Acts only when the collider differs from the target, so a button that already matches is
		// left untouched.
		if (collider.enabled != enable) {
			if (enable) {
				uiButton.Value.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
			}
			else {
				uiButton.Value.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
			}
			collider.enabled = enable;
		}
		Finish();
	}
}
