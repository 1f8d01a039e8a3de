/*
 * Reads Unity input each frame and passes movement, attack and jump requests to the model.
 */
using UnityEngine;

public class SpineboyBeginnerInput : MonoBehaviour {
	public SpineboyBeginnerModel model;
	public string horizontalAxis = "Horizontal";
	public string attackButton = "Fire1";
	public string jumpButton = "Jump";

	/// <summary>
	/// In the editor, fills an empty model field from the same object.
	/// </summary>
	void OnValidate () {
		if (model == null)
			model = GetComponent<SpineboyBeginnerModel>();
	}

	void Update () {
		if (model == null)
			return;

		float horizontal = Input.GetAxisRaw(horizontalAxis);
		model.TryMove(horizontal);

		// Attack repeats while the button is held; jump fires only on the frame it is pressed.
		if (Input.GetButton(attackButton))
			model.TryShoot();

		if (Input.GetButtonDown(jumpButton))
			model.TryJump();
	}
}
