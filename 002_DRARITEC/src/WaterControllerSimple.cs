/*
 * Scrolls a ripple texture on this renderer's own material every physics step. The offset wraps at
 * one tile repeat, and the wrapped Y offset and the opacity are also passed to the shader.
 */
using UnityEngine;

public class WaterControllerSimple : MonoBehaviour
{
    Renderer rend;
    [SerializeField]
    float _speedX;
    [SerializeField]
    float _speedY = 0.23f;
    [SerializeField] [Range(0, 1)]
    float _Opacity = 1;
    [SerializeField]
    private float _Clamp = 8;
    float _timer;
    Vector2 _uv_tile;
    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        _uv_tile = rend.material.GetTextureScale("_RippleTex");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // The timer advances a fixed 0.01 per physics step, independent of real elapsed time.
        _timer += 0.01f;
        // Reset to 1 each step, overriding the serialized 8. For example, a Y tile of 2 at speed
        // 0.23 wraps when the timer reaches about 8.7.
        _Clamp = 1;
        var newOffsetX = (_timer * _speedX) % (_Clamp * _uv_tile.x);
        var newOffsetY = (_timer * _speedY) % (_Clamp * _uv_tile.y);
        var foam_newOffsetY = (_timer) % (_Clamp * _uv_tile.y);
                
        rend.material.SetFloat("_InTime", newOffsetY);
        rend.material.SetFloat("_RippleOpacity", _Opacity);
        rend.material.SetTextureOffset("_RippleTex", new Vector2(newOffsetX, newOffsetY));
    }
}
