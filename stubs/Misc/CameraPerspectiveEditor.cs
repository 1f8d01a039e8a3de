// Stand-in for the Camera Perspective Editor asset: no lens shift is applied, so its ray is the camera's own.
using UnityEngine;

public class CameraPerspectiveEditor : MonoBehaviour
{
	public Ray ScreenPointToRay(Vector3 position)
	{
		return GetComponent<Camera>().ScreenPointToRay(position);
	}
}
