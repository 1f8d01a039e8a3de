/*
 * Global version of the curve-driven water. The same two timers feed foam time, offsets and
 * opacity into global shader floats, with time wrapping at 8.
 */
using UnityEngine;
public class WaterController_CurveGlobal : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _OffsetX;
    [SerializeField]
    private AnimationCurve _OffsetY;
    [SerializeField]
    private AnimationCurve _Opacity;
    private float timer;
    Renderer rend;
    float _timer;
    float _Clamp = 8;
    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        _timer += 0.01f;
        var foam_newOffsetY = (_timer);
        // For example, 8.5 wraps to 0.5; the first wrap comes after 800 physics steps.
        if (foam_newOffsetY >= _Clamp) { foam_newOffsetY = foam_newOffsetY % _Clamp; };
        Shader.SetGlobalFloat("_InTimeFoamGlobal", foam_newOffsetY);
        Shader.SetGlobalFloat("_OffsetFoamXGlobal", _OffsetX.Evaluate(timer));
        Shader.SetGlobalFloat("_OffsetFoamYGlobal", _OffsetY.Evaluate(timer));
        Shader.SetGlobalFloat("_RippleOpacityFoamGlobal", _Opacity.Evaluate(timer));
        timer += Time.deltaTime;
    }
}
