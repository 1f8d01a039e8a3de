/*
 * An empty component whose attribute makes Unity add LightmapMagic to the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(LightmapMagic))]
public class LightmapBlender : MonoBehaviour
{

}
