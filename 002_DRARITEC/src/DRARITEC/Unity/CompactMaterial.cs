/*
 * Texture asset that also stores a shader; LoadMaterial builds a new Material from that shader
 * with a freshly decoded texture, so each call allocates both.
 */
using UnityEngine;

namespace DRARITEC.Unity {
    public class CompactMaterial : CompactTexture {
        [SerializeField]private Shader _shader;

        public CompactMaterial() {
            
        }

        public Shader Shader { get { return _shader; } set { _shader = value; } }

        public Material LoadMaterial() {
            Material material = new Material(_shader);
            material.mainTexture = LoadTexture();
            return material;
        }
    }
}
