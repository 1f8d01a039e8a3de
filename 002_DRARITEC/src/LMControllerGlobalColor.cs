/*
 * Resets three global shader properties whenever the component is enabled or destroyed, in edit
 * mode as well as play mode: lightness to 0, _LP_Color to opaque white and _HighlightsColor to
 * transparent black.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LMControllerGlobalColor : MonoBehaviour
{
	private readonly UnityEngine.Color _zeroColor = new UnityEngine.Color(0, 0, 0, 0);
	private readonly UnityEngine.Color _oneColor = new UnityEngine.Color(1, 1, 1, 1);
	
	private void OnDestroy()
	{
		UnityEngine.Shader.SetGlobalFloat("_LightnessAmount", 0);
		UnityEngine.Shader.SetGlobalColor("_LP_Color", this._oneColor);
		UnityEngine.Shader.SetGlobalColor("_HighlightsColor", this._zeroColor);
	}

	private void OnEnable()
	{
		UnityEngine.Shader.SetGlobalFloat("_LightnessAmount", 0);
		UnityEngine.Shader.SetGlobalColor("_LP_Color", this._oneColor);
		UnityEngine.Shader.SetGlobalColor("_HighlightsColor", this._zeroColor);
	}
}
