/*
 * Scrolls the renderer's main texture offset by OffsetSpeed units per second.
 */
using UnityEngine;

public class BaseTextureAnimator : MonoBehaviour
{
    public Vector2 OffsetSpeed;
    private void Update()
    {
        GetComponent<Renderer>().material.mainTextureOffset += OffsetSpeed * Time.deltaTime;
    }
}
