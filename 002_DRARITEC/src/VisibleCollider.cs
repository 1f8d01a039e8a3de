/*
 * Draws a green wireframe of this object's BoxCollider in the Scene view. The box's size comes
 * from the world-space center-to-corner distance doubled.
 */
using UnityEngine;

public class VisibleCollider : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        var collider = (GetComponent("BoxCollider")) as BoxCollider;
        Vector3 center = collider.center - collider.size / 2;
        Vector3 worldPosCenter = collider.transform.TransformPoint(center);
        Vector3 worldPos = collider.transform.TransformPoint(collider.center);
        Gizmos.DrawWireCube(worldPos, (worldPos - worldPosCenter) * 2);
    }
}
