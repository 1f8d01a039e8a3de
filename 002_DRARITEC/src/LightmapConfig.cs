/*
 * Holds one serializable lighting setup: a skybox, far and near lightmaps, ambient and fog colors,
 * lights to switch on and off, probe coefficients, and reflection probes with cubemaps. The
 * constructor gives the name and every array an empty value, so a fresh instance has no null
 * arrays, while skybox stays null. Duplicate builds a config whose arrays are new, so replacing an
 * element in one config leaves the other unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LightmapConfig
{
    public string name;
    public Material skybox;
    public Texture2D[] farLightmaps;
    public Texture2D[] nearLightmaps;
    public Color AmbientColor;
    public Color Fog;
    public Light[] lightsToPowerOn;
    public Light[] lightsToPowerOff;
    public SH2[] probesCoeff;

    public ReflectionProbe[] reflectionProbes;
    public Cubemap[] reflectionProbesBakedTextures;

    public LightmapConfig()
    {
        name = string.Empty;
        farLightmaps = new Texture2D[0];
        nearLightmaps = new Texture2D[0];
        AmbientColor = new Color();
        Fog = new Color();
        lightsToPowerOn = new Light[0];
        lightsToPowerOff = new Light[0];
        probesCoeff = new SH2[0];
        reflectionProbes = new ReflectionProbe[0];
        reflectionProbesBakedTextures = new Cubemap[0];
    }

    /// <summary>
    /// The new arrays still reference the same textures, lights and probes, so editing those
    /// objects affects both configs; a null source array throws here.
    /// </summary>
    public LightmapConfig Duplicate()
    {
        LightmapConfig lc = new LightmapConfig();
        // "Day" becomes "Day_copy".
        lc.name = name + "_copy";
        lc.skybox = skybox;
        lc.farLightmaps = new List<Texture2D>(farLightmaps).ToArray();
        lc.nearLightmaps = new List<Texture2D>(nearLightmaps).ToArray();
        lc.AmbientColor = AmbientColor;
        lc.Fog = Fog;
        lc.lightsToPowerOn = new List<Light>(lightsToPowerOn).ToArray();
        lc.lightsToPowerOff = new List<Light>(lightsToPowerOff).ToArray();
        lc.reflectionProbes = new List<ReflectionProbe>(reflectionProbes).ToArray();
        lc.reflectionProbesBakedTextures = new List<Cubemap>(reflectionProbesBakedTextures).ToArray();
        lc.probesCoeff = new SH2[probesCoeff.Length];
        for (int i = 0; i < probesCoeff.Length; i++)
        {
            lc.probesCoeff[i] = probesCoeff[i].Duplicate();
        }

        return lc;
    }

}
