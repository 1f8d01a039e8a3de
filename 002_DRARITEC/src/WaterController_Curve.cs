/*
 * Drives ripple offsets and opacity on this renderer's material from three animation curves
 * sampled over elapsed time. It also feeds a looping 0 to 2 time value into _InTime.
 */
using UnityEngine;

public class WaterController_Curve : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _OffsetX;
    [SerializeField]
    private AnimationCurve _OffsetY;
    [SerializeField]
    private AnimationCurve _Opacity;
    /// <summary>
    /// Elapsed time for curve sampling, accumulated from Time.deltaTime. Inside FixedUpdate that
    /// equals the fixed step.
    /// </summary>
    private float timer;
    Renderer rend;
    float _timer;
    float _Clamp = 2;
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
        // For example, 2.35 wraps to 0.35.
        if (foam_newOffsetY >= _Clamp) { foam_newOffsetY = foam_newOffsetY % _Clamp; };
        rend.material.SetFloat("_InTime", foam_newOffsetY);
        rend.material.SetFloat("_OffsetX", _OffsetX.Evaluate(timer));
        rend.material.SetFloat("_OffsetY", _OffsetY.Evaluate(timer));
        rend.material.SetFloat("_RippleOpacity", _Opacity.Evaluate(timer));
        rend.material.SetTextureOffset("_RippleTex", new Vector2(_OffsetX.Evaluate(timer), _OffsetY.Evaluate(timer)));
        // Advanced after sampling, so the first step samples the curves at 0.
        timer += Time.deltaTime;
    }
}
