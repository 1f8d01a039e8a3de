/*
 * Moves the object along three animation curves, one per axis, offset from the position it had at
 * Start.
 */
using UnityEngine;

public class AnimatePosition : MonoBehaviour
{

	float timer = 0;
	Vector3 _StartPosition;
	[SerializeField]
	float _speed = 1.0f;
	[SerializeField]
	float _scale = 1.0f;
	[SerializeField]
	AnimationCurve _PositionX;
	[SerializeField]
	AnimationCurve _PositionY;
	[SerializeField]
	AnimationCurve _PositionZ;
	[SerializeField]
	float _offset;

    private void Start()
    {
        _StartPosition = transform.position;
    }

    private void Update()
	{
		// Curve time is scaled and shifted: with _speed 2 and _offset 0.5, one second in evaluates
		// the curves at 2.5.
		float _currentTime = timer * _speed + _offset;

		float PositionX = _PositionX.Evaluate(_currentTime) * _scale;
		float PositionY = _PositionY.Evaluate(_currentTime) * _scale;
		float PositionZ = _PositionZ.Evaluate(_currentTime) * _scale;


		transform.position = _StartPosition + new Vector3(PositionX, PositionY, PositionZ);


		timer += Time.deltaTime;
	}
}
