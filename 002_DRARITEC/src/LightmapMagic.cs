/*
 * Swaps or cross-fades a scene's baked lighting between named LightmapConfig entries: lightmaps,
 * light probe coefficients, reflection probe cubemaps, skybox material, ambient colour and which
 * lights are enabled. SwitchConfig installs one configuration's assets directly. BlendConfigs and
 * the FadeFromTo coroutine instead mix two configurations per pixel or per coefficient into
 * working copies cached in _ld, _rp and _sky. PatchRendererWithConfig copies only one renderer's
 * lightmap rectangle from a configuration into the cached lightmaps. State records which of these
 * three modes ran last, and SwitchConfig drops the cached copies so the next blend or patch
 * rebuilds them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// ExecuteInEditMode makes OnEnable run in the editor as well, so the first configuration is
/// applied while editing the scene too.
/// </summary>
[ExecuteInEditMode]
public class LightmapMagic : MonoBehaviour {
    /// <summary>
    /// Mode last applied: Normal after SwitchConfig, Blended after BlendConfigs and Patched after
    /// PatchRendererWithConfig.
    /// </summary>
    [Serializable]
    public enum LightmapState {
        Normal,
        Blended,
        Patched
    }

    /// <summary>
    /// Ordered list of lighting setups. Index 0 is applied on enable, and in
    /// PatchRendererWithConfig it decides which lightmap slots get a near texture. Names are
    /// matched exactly, so with duplicate names the first entry wins.
    /// </summary>
    public LightmapConfig[] configurations = new LightmapConfig[0];
    public LightmapState State;
    /// <summary>
    /// Working lightmap set shared by BlendLightmaps and PatchRendererWithConfig. Its textures are
    /// instantiated copies that later calls overwrite in place rather than reallocate.
    /// </summary>
    private LightmapData[] _ld;
    /// <summary>
    /// Cached blended cubemaps, one per reflection probe of the first configuration in a blend,
    /// reused across the frames of a fade.
    /// </summary>
    private Cubemap[] _rp;
    /// <summary>
    /// Copy of the first skybox material whose face textures are replaced by blended copies; it is
    /// created once and kept until SwitchConfig clears it.
    /// </summary>
    private Material _sky;
    
    /// <summary>
    /// With an empty configurations array nothing happens here, and the scene keeps its current
    /// lighting.
    /// </summary>
    void OnEnable() {
        if (configurations.Length > 0)
            SwitchConfig(configurations[0].name);
    }

    /// <summary>
    /// The coroutine runs on this component, so it stops if the GameObject is disabled or
    /// destroyed. Both names are looked up again on every frame of the fade.
    /// </summary>
    public void FadeFromTo(string configName1, string configName2, float duration, bool switchLights = true, bool blendReflectionProbes = true, bool blendSkyboxes = true, bool blendLightprobes = true, bool blendLightmaps = true) {
        StartCoroutine(FadeFromToCoRoutine(configName1, configName2, duration, switchLights, blendReflectionProbes, blendSkyboxes, blendLightprobes, blendLightmaps));
    }
    
    /// <summary>
    /// An unknown name resolves to -1, which makes the index overload do nothing except set State
    /// to Blended.
    /// </summary>
    public void BlendConfigs(string configName1, string configName2, float alpha, bool switchLights = true, bool blendReflectionProbes = true, bool blendSkyboxes = true, bool blendLightprobes = true, bool blendLightmaps = true) {
        var conf1Idx = FindConfigurationIndex(configName1);
        var conf2Idx = FindConfigurationIndex(configName2);
        BlendConfigs(conf1Idx, conf2Idx, alpha, switchLights, blendReflectionProbes, blendSkyboxes, blendLightprobes, blendLightmaps);
    }
    
    /// <summary>
    /// alpha is the weight of the second configuration: 0 gives configIdx1 and 1 gives configIdx2.
    /// Parts that are not blended are switched wholesale to whichever side alpha is nearer.
    /// </summary>
    public void BlendConfigs(int configIdx1, int configIdx2, float alpha, bool switchLights = true, bool blendReflectionProbes = true, bool blendSkyboxes = true, bool blendLightprobes = true, bool blendLightmaps = true) {
        // State is set before the indices are checked, so it reads Blended even when an index is
        // -1 and nothing else changes.
        State = LightmapState.Blended;
        var conf1Idx = configIdx1;
        var conf2Idx = configIdx2;

        if (conf1Idx != -1 && conf2Idx != -1) {
            var conf1 = configurations[conf1Idx];
            var conf2 = configurations[conf2Idx];
            // Above 0.5 the second configuration is the nearer one. For example, alpha 0.7 sends
            // the lights and any non-blended parts to conf2, while exactly 0.5 still picks conf1.
            if (alpha > 0.5f) {
                // The off list runs before the on list, so a light named in both lists ends up
                // enabled.
                if (switchLights) SwitchOffLights(conf2Idx);
                if (switchLights) SwitchOnLights(conf2Idx);
                if (!blendReflectionProbes) SwitchReflectionProbes(conf2Idx);
                if (!blendLightmaps) SwitchLightmaps(conf2Idx);
                if (!blendLightprobes) SwitchLightprobes(conf2Idx);
                if (!blendSkyboxes)
                    RenderSettings.skybox = conf2.skybox;
            } else {
                if (switchLights) SwitchOffLights(conf1Idx);
                if (switchLights) SwitchOnLights(conf1Idx);
                if (!blendReflectionProbes) SwitchReflectionProbes(conf1Idx);
                if (!blendLightmaps) SwitchLightmaps(conf1Idx);
                if (!blendLightprobes) SwitchLightprobes(conf1Idx);
                if (!blendSkyboxes)
                    RenderSettings.skybox = conf1.skybox;
            }
            // The blend helpers write into the cached _ld, _sky and _rp copies. Lightmaps, light
            // probes and skyboxes return early when both indices are equal; reflection probes do
            // not.
            if (blendLightmaps) BlendLightmaps(conf1Idx, conf2Idx, alpha);
            if (blendLightprobes) BlendLightProbes(conf1Idx, conf2Idx, alpha);
            if (blendSkyboxes) BlendSkyboxes(conf1Idx, conf2Idx, alpha);
            if (blendReflectionProbes) BlendReflectionProbes(conf1Idx, conf2Idx, alpha);
        }
    }
    
    /// <summary>
    /// Forgets the cached blend and patch copies and, if any existed, asks Unity to unload unused
    /// assets so those instantiated copies can be released once nothing references them.
    /// </summary>
    public void SwitchConfig(string configName) {
        var unload = false;
        if (_ld != null || _rp != null || _sky != null) unload = true;
        _ld = null;
        _rp = null;
        _sky = null;
        if (unload) Resources.UnloadUnusedAssets();

        State = LightmapState.Normal;
        // An unknown name leaves State as Normal but changes nothing else.
        var confIdx = FindConfigurationIndex(configName);
        if (confIdx != -1) {
            var conf = configurations[confIdx];
            // Every part of the configuration is applied directly, including the ambient colour,
            // which the blend path never sets.
            SwitchOffLights(confIdx);
            SwitchOnLights(confIdx);
            SwitchLightmaps(confIdx);
            SwitchLightprobes(confIdx);
            SwitchReflectionProbes(confIdx);
            RenderSettings.skybox = conf.skybox;
            RenderSettings.ambientLight = conf.AmbientColor;
        }
    }
    
    /// <summary>
    /// On first use, or when the lightmap count has changed, builds a working set copied from the
    /// scene's current lightmaps. It then overwrites only the rectangle this renderer occupies with
    /// pixels from the named configuration, so one object can show other lighting than its
    /// neighbours.
    /// </summary>
    public void PatchRendererWithConfig(Renderer renderer, string configName) {
        var lightmapCount = LightmapSettings.lightmaps.Length;
        var rebuildLd = false;
        if (_ld == null) {
            _ld = new LightmapData[lightmapCount];
            rebuildLd = true;
        } else if (_ld.Length != lightmapCount) {
            _ld = new LightmapData[lightmapCount];
            rebuildLd = true;
        }
        
        if (rebuildLd) {
            for (int i = 0; i < lightmapCount; i++) {
                if (_ld[i] == null) {
                    _ld[i] = new LightmapData();
                    // destTex is null on a fresh entry, so CopyTexture returns a full instantiated
                    // copy of the current scene lightmap.
                    _ld[i].lightmapFar = CopyTexture(LightmapSettings.lightmaps[i].lightmapFar, _ld[i].lightmapFar);
                    // A near texture is copied only for slots where configurations[0] has one,
                    // whatever the scene's current lightmap holds.
                    if (configurations[0].nearLightmaps.Length > i && configurations[0].nearLightmaps[i] != null) {
                        _ld[i].lightmapNear = CopyTexture(LightmapSettings.lightmaps[i].lightmapNear, _ld[i].lightmapNear);
                    }
                }
            }   
        }
        
        State = LightmapState.Patched;
        // The renderer's lightmapIndex selects the slot. The named configuration must exist and
        // must have a far lightmap at that index.
        var rLmapIdx = renderer.lightmapIndex;
        var patchTex = configurations[FindConfigurationIndex(configName)].farLightmaps[rLmapIdx];
        Texture2D patchNearTex = null;
        if (configurations[FindConfigurationIndex(configName)].nearLightmaps.Length > rLmapIdx) {
            patchNearTex = configurations[FindConfigurationIndex(configName)].nearLightmaps[rLmapIdx];
        }

        // lightmapScaleOffset holds the scale in x and y and the offset in z and w, as fractions
        // of the atlas. For example, offset 0.25 and scale 0.5 on a 1024-pixel texture give sX 256
        // and sW 512.
        var sX = Mathf.FloorToInt(renderer.lightmapScaleOffset.z * patchTex.width);
        var sY = Mathf.FloorToInt(renderer.lightmapScaleOffset.w * patchTex.height);
        var sW = Mathf.FloorToInt(renderer.lightmapScaleOffset.x * patchTex.width);
        var sH = Mathf.FloorToInt(renderer.lightmapScaleOffset.y * patchTex.height);
        
        // Copying into the existing texture keeps the rest of the atlas, including earlier patches
        // made for other renderers.
        _ld[rLmapIdx].lightmapFar = CopyTexture(patchTex, _ld[rLmapIdx].lightmapFar, sX, sY, sW, sH);
        if (patchNearTex != null) {
            _ld[rLmapIdx].lightmapNear = CopyTexture(patchNearTex, _ld[rLmapIdx].lightmapNear, sX, sY, sW, sH);
        }
        // Reassigning the array makes Unity render with the patched set.
        LightmapSettings.lightmaps = _ld;
    }
    
    /// <summary>
    /// The whole switch is done synchronously before null is returned; nothing is yielded.
    /// </summary>
    public IEnumerable SwitchConfigAsync(string configName) {
        SwitchConfig(configName);
        return null;
    }
    
    /// <summary>
    /// Linear search by exact, case-sensitive name. It returns the first match, or -1 when nothing
    /// matches or the array is empty.
    /// </summary>
    public int FindConfigurationIndex(string configName) {
        for (int i = 0; i < configurations.Length; i++) {
            if (configurations[i].name.Equals(configName)) return i;
        }
        return -1;
    }
    
    private void SwitchOnLights(int confIndex) {
        var conf = configurations[confIndex];
        for (int i = 0; i < conf.lightsToPowerOn.Length; i++) {
            conf.lightsToPowerOn[i].enabled = true;
        }
    }
    
    private void SwitchOffLights(int confIndex) {
        var conf = configurations[confIndex];
        for (int i = 0; i < conf.lightsToPowerOff.Length; i++) {
            conf.lightsToPowerOff[i].enabled = false;
        }
    }
    
    /// <summary>
    /// The new array is sized to the scene's current lightmap count, not the configuration's. Slots
    /// past farLightmaps get no far texture, and extra configuration lightmaps are ignored.
    /// </summary>
    private void SwitchLightmaps(int confIndex) {
        var conf = configurations[confIndex];

        var lightmapCount = LightmapSettings.lightmaps.Length;
        var lightmaps = new LightmapData[lightmapCount];
        for (int i = 0; i < lightmapCount; i++) {
            lightmaps[i] = new LightmapData();
            if (conf.farLightmaps.Length > i) {
                lightmaps[i].lightmapFar = conf.farLightmaps[i];
            }
            // A null nearLightmaps array clears every near slot.
            if (conf.nearLightmaps != null) {
                if (conf.nearLightmaps.Length > i) {
                    lightmaps[i].lightmapNear = conf.nearLightmaps[i];
                }
            } else {
                lightmaps[i].lightmapNear = null;
            }
        }
        LightmapSettings.lightmaps = lightmaps;
    }
    
    /// <summary>
    /// Baked probe data is replaced only when the scene has light probes and their count equals the
    /// stored coefficient count; otherwise the probes keep their values.
    /// </summary>
    private void SwitchLightprobes(int confIndex) {
        var conf = configurations[confIndex];

        if (conf.probesCoeff.Length > 0) {
            var newProbes = new SphericalHarmonicsL2[conf.probesCoeff.Length];
            for (int i = 0; i < conf.probesCoeff.Length; i++) {
                newProbes[i] = conf.probesCoeff[i].ToSphericalHarmonicsL2();
            }
            if (LightmapSettings.lightProbes != null && LightmapSettings.lightProbes.bakedProbes.Length == newProbes.Length) {
                LightmapSettings.lightProbes.bakedProbes = newProbes;
            }
        }
    }
    
    /// <summary>
    /// Pairs reflectionProbes with reflectionProbesBakedTextures by index, so the texture array
    /// must be at least as long as the probe array.
    /// </summary>
    private void SwitchReflectionProbes(int confIndex) {
        var conf = configurations[confIndex];

        for (int i = 0; i < conf.reflectionProbes.Length; i++) {
            conf.reflectionProbes[i].bakedTexture = conf.reflectionProbesBakedTextures[i];
        }
    }

    /// <summary>
    /// The probe count and the probes written to come from the first configuration. The second
    /// configuration must have at least as many baked textures.
    /// </summary>
    private void BlendReflectionProbes(int i1, int i2, float alpha) {
        var c1 = configurations[i1];
        var c2 = configurations[i2];
        // The cache is reallocated only when its size no longer matches, so the cubemaps are
        // reused across the frames of a fade.
        if (_rp == null) {
            _rp = new Cubemap[c1.reflectionProbes.Length];
        } else if (_rp.Length != c1.reflectionProbes.Length) {
            _rp = new Cubemap[c1.reflectionProbes.Length];
        }
        for (int i = 0; i < c1.reflectionProbes.Length; i++) {
            var p1 = c1.reflectionProbesBakedTextures[i];
            var p2 = c2.reflectionProbesBakedTextures[i];
            _rp[i] = BlendCubemap(p1, p2, _rp[i], alpha);
            c1.reflectionProbes[i].bakedTexture = _rp[i];
        }
    }
    
    /// <summary>
    /// Mixes each set of L2 coefficients linearly: alpha 0.25 gives 0.75 of c1 plus 0.25 of c2. c2
    /// must have at least as many coefficient sets as c1.
    /// </summary>
    private void BlendLightProbes(int i1, int i2, float alpha) {
        if (i1 == i2) return;
        var c1 = configurations[i1];
        var c2 = configurations[i2];
        if (c1.probesCoeff.Length > 0) {
            var newProbes = new SphericalHarmonicsL2[c1.probesCoeff.Length];
            for (int i = 0; i < c1.probesCoeff.Length; i++) {
                newProbes[i] = (1f - alpha) * c1.probesCoeff[i].ToSphericalHarmonicsL2();
                newProbes[i] += alpha * c2.probesCoeff[i].ToSphericalHarmonicsL2();
            }
            if (LightmapSettings.lightProbes != null && LightmapSettings.lightProbes.bakedProbes.Length == newProbes.Length) {
                LightmapSettings.lightProbes.bakedProbes = newProbes;
            }
        }
    }

    /// <summary>
    /// Works on a six-sided skybox material with _FrontTex through _DownTex. A face missing on
    /// either material is left as it is on the blended copy.
    /// </summary>
    private void BlendSkyboxes(int i1, int i2, float alpha) {
        if (i1 == i2) return;
        var c1 = configurations[i1];
        var c2 = configurations[i2];
        var m1 = c1.skybox;
        var m2 = c2.skybox;

        // The copied material still points at the first skybox's textures. Clearing its faces
        // makes BlendTexture2D allocate separate output textures instead of writing into those
        // originals.
        if (_sky == null) {
            _sky = new Material(m1);
            _sky.SetTexture("_FrontTex", null);
            _sky.SetTexture("_BackTex", null);
            _sky.SetTexture("_LeftTex", null);
            _sky.SetTexture("_RightTex", null);
            _sky.SetTexture("_UpTex", null);
            _sky.SetTexture("_DownTex", null);
        } 
        Texture2D t1 = null;
        Texture2D t2 = null;
        Texture2D tControl = null;

        // The second operand uses UnityEngine.Object's implicit bool conversion, which is false
        // for a null or destroyed texture.
        if (m1.GetTexture("_FrontTex") != null && m2.GetTexture("_FrontTex")) {
            t1 = (Texture2D) m1.GetTexture("_FrontTex");
            t2 = (Texture2D) m2.GetTexture("_FrontTex");
            tControl = (Texture2D) _sky.GetTexture("_FrontTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_FrontTex", tControl);
        }

        if (m1.GetTexture("_BackTex") != null && m2.GetTexture("_BackTex")) {
            t1 = (Texture2D) m1.GetTexture("_BackTex");
            t2 = (Texture2D) m2.GetTexture("_BackTex");
            tControl = (Texture2D) _sky.GetTexture("_BackTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_BackTex", tControl);
        }

        if (m1.GetTexture("_LeftTex") != null && m2.GetTexture("_LeftTex")) {
            t1 = (Texture2D) m1.GetTexture("_LeftTex");
            t2 = (Texture2D) m2.GetTexture("_LeftTex");
            tControl = (Texture2D) _sky.GetTexture("_LeftTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_LeftTex", tControl);
        }

        if (m1.GetTexture("_RightTex") != null && m2.GetTexture("_RightTex")) {
            t1 = (Texture2D) m1.GetTexture("_RightTex");
            t2 = (Texture2D) m2.GetTexture("_RightTex");
            tControl = (Texture2D) _sky.GetTexture("_RightTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_RightTex", tControl);
        }

        if (m1.GetTexture("_UpTex") != null && m2.GetTexture("_UpTex")) {
            t1 = (Texture2D) m1.GetTexture("_UpTex");
            t2 = (Texture2D) m2.GetTexture("_UpTex");
            tControl = (Texture2D) _sky.GetTexture("_UpTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_UpTex", tControl);
        }

        if (m1.GetTexture("_DownTex") != null && m2.GetTexture("_DownTex")) {
            t1 = (Texture2D) m1.GetTexture("_DownTex");
            t2 = (Texture2D) m2.GetTexture("_DownTex");
            tControl = (Texture2D) _sky.GetTexture("_DownTex");
            tControl = BlendTexture2D(t1, t2, tControl, alpha);
            _sky.SetTexture("_DownTex", tControl);
        }
        // The blended material becomes the active skybox even if no face was blended.
        RenderSettings.skybox = _sky;
    }
    
    /// <summary>
    /// Blends into the cached _ld entries. On first use their textures are instantiated from the
    /// first configuration; after that they are overwritten in place. Sizes follow the scene's
    /// current lightmap count.
    /// </summary>
    private void BlendLightmaps(int i1, int i2, float alpha) {
        if (i1 == i2) return;
        var conf1 = configurations[i1];
        var conf2 = configurations[i2];

        var lightmapCount = LightmapSettings.lightmaps.Length;
        if (_ld == null) {
            _ld = new LightmapData[lightmapCount];
        } else if (_ld.Length != lightmapCount) {
            _ld = new LightmapData[lightmapCount];
        }
        for (int i = 0; i < lightmapCount; i++) {
            if (_ld[i] == null) _ld[i] = new LightmapData();
            // Only conf1 is checked here, so conf2 must supply a texture at every index where
            // conf1 has one.
            if (conf1.farLightmaps.Length > i) {
                var lc1 = conf1.farLightmaps[i];
                var lc2 = conf2.farLightmaps[i];
                var lOut = _ld[i].lightmapFar;
                _ld[i].lightmapFar = BlendTexture2D(lc1, lc2, lOut, alpha);
            }
            // Same rule for near lightmaps: conf2 needs a near texture wherever conf1 has a
            // non-null one.
            if (conf1.nearLightmaps.Length > i && conf1.nearLightmaps[i] != null) {
                var lc1 = conf1.nearLightmaps[i];
                var lc2 = conf2.nearLightmaps[i];
                var lOut = _ld[i].lightmapNear;
                _ld[i].lightmapNear = BlendTexture2D(lc1, lc2, lOut, alpha);
            }
        }
        LightmapSettings.lightmaps = _ld;
    }
    
    /// <summary>
    /// Writes a linear per-pixel mix for every mip level into destTex, creating it from tex1 when
    /// it is null. Both textures must be readable and of matching size. For example, alpha 0.5
    /// mixes red 0.2 and 0.6 to 0.4.
    /// </summary>
    private Texture2D BlendTexture2D(Texture2D tex1, Texture2D tex2, Texture2D destTex, float alpha) {
        if (destTex == null) destTex = Instantiate(tex1);
        for (int i = 0; i < tex1.mipmapCount; i++)
        {
            var px1 = tex1.GetPixels(i);
            var px2 = tex2.GetPixels(i);
            var outPx = new Color[px1.Length];
            for (int j = 0; j < px1.Length; j++) {
                outPx[j] = px1[j] * (1f - alpha) + px2[j] * alpha;
            }
            destTex.SetPixels(outPx, i);
        }
        // Uploads the pixels to the GPU; true also regenerates the mip chain from level 0.
        destTex.Apply(true);
        return destTex;
    }

    /// <summary>
    /// Blends only mip 0 of each of the six faces. One output buffer is reused because every face
    /// has the same pixel count, and Apply(true) then rebuilds the lower mips.
    /// </summary>
    private Cubemap BlendCubemap(Cubemap c1, Cubemap c2, Cubemap dest, float alpha) {
        if (dest == null) dest = Instantiate(c1);
        int mip = 0;
        var px1 = c1.GetPixels(CubemapFace.NegativeX, mip);
        var px2 = c2.GetPixels(CubemapFace.NegativeX, mip);
        var outPx = new Color[px1.Length];
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.NegativeX, mip);
        px1 = c1.GetPixels(CubemapFace.NegativeY, mip);
        px2 = c2.GetPixels(CubemapFace.NegativeY, mip);
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.NegativeY, mip);
        px1 = c1.GetPixels(CubemapFace.NegativeZ, mip);
        px2 = c2.GetPixels(CubemapFace.NegativeZ, mip);
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.NegativeZ, mip);
        px1 = c1.GetPixels(CubemapFace.PositiveX, mip);
        px2 = c2.GetPixels(CubemapFace.PositiveX, mip);
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.PositiveX, mip);
        px1 = c1.GetPixels(CubemapFace.PositiveY, mip);
        px2 = c2.GetPixels(CubemapFace.PositiveY, mip);
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.PositiveY, mip);
        px1 = c1.GetPixels(CubemapFace.PositiveZ, mip);
        px2 = c2.GetPixels(CubemapFace.PositiveZ, mip);
        for (int j = 0; j < px1.Length; j++) {
            outPx[j] = px1[j] * (1f-alpha) + px2[j] * alpha;
        }
        dest.SetPixels(outPx, CubemapFace.PositiveZ, mip);
        dest.Apply(true);        
        return dest;
    }
    
    /// <summary>
    /// alpha is the elapsed share of the duration: 0.5 s into a 2 s fade gives 0.25. The loop ends
    /// on the first frame past endTime. A zero duration runs a single frame at alpha 1, and a
    /// negative one runs none.
    /// </summary>
    IEnumerator FadeFromToCoRoutine(string configName1, string configName2, float duration, bool switchLights = true, bool blendReflectionProbes = true, bool blendSkyboxes = true, bool blendLightprobes = true, bool blendLightmaps = true) {
        var startTime = Time.time;
        var endTime = startTime + duration;
        while (Time.time <= endTime) {
            float alpha = duration > 0f ? (Time.time - startTime) / (endTime - startTime) : 1f;
            BlendConfigs(configName1, configName2, alpha, switchLights, blendReflectionProbes, blendSkyboxes, blendLightprobes, blendLightmaps);
            yield return null;
        }
    }
    
    /// <summary>
    /// With a destination, copies the given rectangle at every mip level, halving the coordinates
    /// per level: x 300 becomes 75 at level 2. Without a destination, it returns a full
    /// instantiated copy of the source and ignores the rectangle. If both are null, it returns
    /// null.
    /// </summary>
    private Texture2D CopyTexture(Texture2D sourceTex, Texture2D destTex, int x, int y, int width, int height) {
        Texture2D texOut = null;
        if (destTex != null) {
            texOut = destTex;
            for (int i = 0; i < sourceTex.mipmapCount; i++) {
                float div = Mathf.Pow(2f, i);
                var sX = Mathf.Abs(Mathf.FloorToInt(x / div));
                var sY = Mathf.Abs(Mathf.FloorToInt(y / div));
                var sW = Mathf.Abs(Mathf.FloorToInt(width / div));
                var sH = Mathf.Abs(Mathf.FloorToInt(height / div));
                // Clipping keeps GetPixels inside the source's mip dimensions when the rectangle
                // extends past the edge.
                if (sX + sW > Mathf.FloorToInt(sourceTex.width / div)) sW = Mathf.FloorToInt(sourceTex.width / div) - sX;
                if (sY + sH > Mathf.FloorToInt(sourceTex.height / div)) sH = Mathf.FloorToInt(sourceTex.height / div) - sY;
                var sPx = sourceTex.GetPixels(sX, sY, sW, sH, i);
                texOut.SetPixels(sX, sY, sW, sH, sPx, i);
            }
            texOut.Apply(true);
        } else if (sourceTex != null) {
            texOut = Instantiate(sourceTex);
        }
        return texOut;
    }
    
    /// <summary>
    /// sourceTex must not be null, because its size is read here.
    /// </summary>
    private Texture2D CopyTexture(Texture2D sourceTex, Texture2D destTex) {
        return CopyTexture(sourceTex, destTex, 0, 0, sourceTex.width, sourceTex.height);
    }
}
