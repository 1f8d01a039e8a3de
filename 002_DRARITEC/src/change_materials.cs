/*
 * Swaps the shader of a shared material asset on each call. When this object is destroyed, it
 * restores the shader recorded at Start.
 */
using UnityEngine;

public class change_materials : MonoBehaviour
{
    Shader ChangeShaderFrom;
    [SerializeField]
    Shader _ChangeShaderTo;
    [SerializeField]
    Material _MaterialToTweak;
    Shader InitialShaderFromMaterial;
    // Use this for initialization
    void Start()
    {
        InitialShaderFromMaterial = _MaterialToTweak.shader;
    }

    private void OnDestroy()
    {
        _MaterialToTweak.shader = InitialShaderFromMaterial;
    }

    public void ChangeShader (bool input_state_of_button)
    {
        // Each call swaps the material's shader with the stored one, so repeated calls alternate
        // between the two whatever the argument.
        ChangeShaderFrom = _MaterialToTweak.shader;
        _MaterialToTweak.shader = _ChangeShaderTo;
        _ChangeShaderTo = ChangeShaderFrom;
    }
}
