/*
 * Scrolls water offsets shared by every material through global shader floats. X, Y and a raw time
 * value each wrap at 8.
 */
using UnityEngine;

public class WaterControllerSimpleGlobal : MonoBehaviour
{
    Renderer rend;
    [SerializeField]
    float _speedX;
    [SerializeField]
    float _speedY = 0.23f;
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
        
        var newOffsetX = (_timer * _speedX) % (_Clamp);
        var newOffsetY = (_timer * _speedY) % (_Clamp);
        // The timer gains 0.01 per step, so this value cycles every 800 physics steps.
        var foam_newOffsetY = (_timer) % (_Clamp);
        
        Shader.SetGlobalFloat("_InTimeGlobal",  foam_newOffsetY);        
        Shader.SetGlobalFloat("_OffsetXGlobal", newOffsetX);
        Shader.SetGlobalFloat("_OffsetYGlobal", newOffsetY);

    }
}
