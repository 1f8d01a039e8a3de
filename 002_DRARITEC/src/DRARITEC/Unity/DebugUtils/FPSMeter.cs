/*
 * MonoBehaviour holding Inspector settings: a scale, plus minimum and maximum frame rates, each
 * paired with a color.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
	public class FPSMeter : MonoBehaviour {
		[SerializeField]private float _scale = 30f;
		[SerializeField]private float _minFps = 10f;
		[SerializeField]private Color _minFpsColor = Color.red;
		[SerializeField]private float _maxFps = 60f;
		[SerializeField]private Color _maxFpsColor = Color.green;
	}
}
