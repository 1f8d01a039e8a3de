/*
 * Holds a renderer and a configuration number beside a LightmapMagic component.
 */
using UnityEngine;

[RequireComponent(typeof(LightmapMagic))]
public class LightmapPatcher : MonoBehaviour {
    public Renderer r;
    public int patchConfig;
}
