/*
 * Swaps the renderer to a fade material during a fade and puts its previous shared material back
 * afterwards; CameraFadeObjects calls BeginFade when an object starts fading and EndFade when it
 * is opaque again.
 */
using UnityEngine;
using UnityDI.SceneObjectBinding;
using UnityDI;

namespace DRARITEC.Patrol.Cinematic
{
    public class MaterialSwitcher : SceneObject
    {
        [SerializeField]
        private Material _fadeMaterial;
        private Material _cashMaterial;
        public void BeginFade()
        {
            _cashMaterial= GetComponent<Renderer>().sharedMaterial;
            GetComponent<Renderer>().material = _fadeMaterial;

        }
        public void EndFade()
        {
            if (_cashMaterial != null)
            {
                GetComponent<Renderer>().sharedMaterial = _cashMaterial;
            }
        }

    }
}
