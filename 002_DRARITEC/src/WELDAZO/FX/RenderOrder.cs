/*
 * At Start, places the renderer's material in the queue RenderQueue plus IndexShift; for example,
 * an IndexShift of 1 puts it one slot after the chosen base queue.
 */
using UnityEngine;

namespace WELDAZO.FX
{
    public class RenderOrder : MonoBehaviour
    {
        public RenderQueue RenderQueue = RenderQueue.Geometry;
        public int IndexShift = 0;

        public void Start()
        {
            UpdateRenderQueue();
        }

        private void UpdateRenderQueue()
        {
            if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
            {
                GetComponent<Renderer>().material.renderQueue = (int)RenderQueue + IndexShift;
            }
        }
    }
}
