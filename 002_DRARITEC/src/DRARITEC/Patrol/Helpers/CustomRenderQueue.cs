/*
 * Sets this renderer's material render queue to the inspector value once in Awake; reading
 * renderer.material gives this renderer its own material copy.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Helpers
{
    [RequireComponent(typeof(Renderer))]
    public class CustomRenderQueue : MonoBehaviour
    {
        [SerializeField] private int _renderQueue;

        private Renderer _renderer;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();
            _renderer.material.renderQueue = _renderQueue;
        }
    }
}
