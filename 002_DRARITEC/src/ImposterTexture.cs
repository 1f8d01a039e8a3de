/*
 * Holds a render texture together with its owner proxy, integer position, extent and timing
 * values.
 */
using System;
using UnityEngine;

[Serializable]
public class ImposterTexture
{
    public int size;
    public RenderTexture texture;
    public ImposterProxy owner;
    public int x;
    public int y;
    public int h;
    public int w;
    public int createdTime;
    public int lastUsedTime;

    /// <summary>
    /// Returns 12 times size squared, divided by 1024 squared; a size of 1024 gives 12.
    /// </summary>
    public float getMemoryAmount()
    {
        return (12f * (size * size)) / (1024.0f * 1024.0f);
    }
}
