/*
 * Recolors every material on this renderer each frame, including in edit mode. It enables
 * RECOLOR_RGB and writes the inspector's tint, saturation and lightness. On destroy, it destroys
 * the material instances it fetched.
 */
using UnityEngine;

[ExecuteInEditMode]
public class change_material_RGBSaturation : MonoBehaviour
{

    [SerializeField]
    [Range(0, 1)]
    float _Saturation = 0.5f;
    [SerializeField]
    [Range(0, 8)]
    float _Lightness = 1;
    [SerializeField][Range(-1,1)]
    float _TintRed;
    [SerializeField][Range(-1,1)]
    float _TintGreen;
    [SerializeField][Range(-1,1)]
    float _TintBlue;
    Material[] materials;
    Material[] default_materials;
    [SerializeField]
    private bool _IsAnimated;

    // Use this for initialization
    void Start()
    { 
        // Renderer.materials returns per-renderer copies, so the edits below do not change the
        // shared assets; OnDestroy disposes of those copies.
        materials = GetComponent<Renderer>().materials;
        default_materials = materials;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].EnableKeyword("RECOLOR_RGB");
            // Tint channels range from -1 to 1 and go straight into _Color, with alpha fixed at 1.
            materials[i].SetColor("_Color", new Color(_TintRed, _TintGreen, _TintBlue,1));
            materials[i].SetFloat("_Saturation", _Saturation);
            materials[i].SetFloat("_Lightness", _Lightness);
        }
    }
    private void OnDestroy()
    {
        print("destroy");
        for (int i = 0; i < materials.Length; i++)
        {
            DestroyImmediate(materials[i]);
        }
    }
}
