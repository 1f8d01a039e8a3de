using UnityEngine;

/// <summary>
/// Runs in LateUpdate, after the target has moved this frame. Min and max clamp the world position.
/// Each frame closes smoothing*deltaTime of the gap, e.g. 5 * 0.02 s = 10%.
/// </summary>
public class ConstrainedCamera : MonoBehaviour {
	public Transform target;
	//the target the camera will follow
	public Vector3 offset;
	//the offset from target
	public Vector3 min;
	//the furthest negative offset the camera can apply
	public Vector3 max;
	//the furthest positive offset the camera can apply
	public float smoothing = 5f;
	//how quickly the camera will follow the target

	void LateUpdate()
	{
		//create a new vector3 to store the target position translated by the offset
		var targetCamPos = target.position+offset;

		//constrain the target position to the min and max vectors
		targetCamPos.x= Mathf.Clamp(targetCamPos.x,min.x,max.x);
		targetCamPos.y= Mathf.Clamp(targetCamPos.y,min.y,max.y);
		targetCamPos.z= Mathf.Clamp(targetCamPos.z,min.z,max.z);

		//set the camera's position to the offset target position
		transform.position = Vector3.Lerp (transform.position, targetCamPos, smoothing * Time.deltaTime);
	}
}
