/*
 * Writes the string value into the first UILabel found on the object or its children, then
 * finishes.
 */
using HutongGames.PlayMaker;


public class NGUISetLabelInChildren : FsmStateAction {

	[RequiredField]
	public FsmGameObject gameObject;
	[RequiredField]
	public FsmString value;

	public override void OnEnter() {
		gameObject.Value.GetComponentInChildren<UILabel>().text = value.Value.ToString();
		Finish();
	}
}
