/*
 * Chooses between the first two LightmapMagic configurations using the injected NatureController
 * and scene manager. Index 1 is used for night and evening and index 0 otherwise; the attic
 * teleport scene always gets index 0. OnInjected applies the current choice and subscribes to
 * light-cycle and teleport events, and OnDestroy removes both subscriptions. Each application
 * installs far lightmaps, light probe coefficients, reflection probe textures, skybox and ambient
 * colour, without touching lights, LightmapMagic's caches or its State. Nothing changes unless at
 * least two configurations exist.
 */
using DRARITEC.Patrol.Nature;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

[RequireComponent(typeof(LightmapMagic))]
public class LightmapSwitcher : SceneObject, IDependent
{
    [Dependency]
    public NatureController NatureController { get; private set; }
    [Dependency]
    public DRARITEC.Patrol.SceneManagement.ISceneManager SceneManager { get; private set; }
    /// <summary>
    /// The lightmap array is sized to the first configuration's farLightmaps rather than the
    /// scene's current count, and near lightmaps are left unset.
    /// </summary>
    public void SetDayLightMap() {
        // Two configurations are required even though only the first is used, so with a single
        // configuration this does nothing.
        if (this.GetComponent<LightmapMagic>().configurations.Length > 1)
        {
            LightmapConfig day = this.GetComponent<LightmapMagic>().configurations[0];
            LightmapData[] lightmaps = new LightmapData[day.farLightmaps.Length];
            Texture2D[] farLightmaps = day.farLightmaps;
            for (int i = 0; i < lightmaps.Length; i++)
            {
                lightmaps[i] = new LightmapData();
                lightmaps[i].lightmapFar = farLightmaps[i];
            }

            // SwitchLightprobes leaves the probes alone when their count differs from the stored
            // coefficients.
            this.SwitchLightprobes(0);
            this.SwitchReflectionProbes(0);
            LightmapSettings.lightmaps = lightmaps;
            RenderSettings.skybox = day.skybox;
            RenderSettings.ambientLight = day.AmbientColor;
        }
    }

    /// <summary>
    /// Same steps as SetDayLightMap, but applied with configurations[1].
    /// </summary>
    public void SetNightLightMap() {
        if (this.GetComponent<LightmapMagic>().configurations.Length > 1)
        {
            LightmapConfig day = this.GetComponent<LightmapMagic>().configurations[1];
            LightmapData[] lightmaps = new LightmapData[day.farLightmaps.Length];
            Texture2D[] farLightmaps = day.farLightmaps;
            for (int i = 0; i < lightmaps.Length; i++)
            {
                lightmaps[i] = new LightmapData();
                lightmaps[i].lightmapFar = farLightmaps[i];
            }
            this.SwitchLightprobes(1);
            this.SwitchReflectionProbes(1);
            LightmapSettings.lightmaps = lightmaps;
            RenderSettings.skybox = day.skybox;
            RenderSettings.ambientLight = day.AmbientColor;
        }
    }

    /// <summary>
    /// Runs once the dependencies are set, so both injected services are available. It applies the
    /// current state at once and then follows later light-cycle changes and teleports.
    /// </summary>
    public void OnInjected() {
        this.UpdateLightmaps();
        this.NatureController.OnLightCycleChanged += this.UpdateLightmaps;
        this.SceneManager.OnTeleportComplete += this.UpdateLightmaps;
    }

    /// <summary>
    /// Removes both handlers, so the events stop calling into a destroyed component.
    /// </summary>
    public void OnDestroy() {
        this.SceneManager.OnTeleportComplete -= this.UpdateLightmaps;
        this.NatureController.OnLightCycleChanged -= this.UpdateLightmaps;
    }

    /// <summary>
    /// Teleport handler: the attic target forces the day set, and any other target re-evaluates
    /// from the current scene and the light cycle.
    /// </summary>
    void UpdateLightmaps(DRARITEC.Patrol.QuestScenarios.Actions.Teleport teleport) {
        if (teleport == DRARITEC.Patrol.QuestScenarios.Actions.Teleport.TELEPORT_ATTIC) {
            this.SetDayLightMap();
        } else {
            this.UpdateLightmaps();
        }
    }

    /// <summary>
    /// Being in the attic takes precedence over the light cycle.
    /// </summary>
    private void UpdateLightmaps() {
        if (this.SceneManager.CurrentScene == DRARITEC.Patrol.QuestScenarios.Actions.Teleport.TELEPORT_ATTIC) {
            this.SetDayLightMap();
            return;
        }
        if (this.GetComponent<LightmapMagic>().configurations.Length > 1)
        {
            // Night and Evening map to configurations[1]; every other LightCycle value maps to
            // configurations[0].
            var conf = (this.NatureController.LightCycle == LightCycle.Night ||
                       this.NatureController.LightCycle == LightCycle.Evening)
                ? this.GetComponent<LightmapMagic>().configurations[1]
                : this.GetComponent<LightmapMagic>().configurations[0];
            LightmapData[] lightmaps = new LightmapData[conf.farLightmaps.Length];
            Texture2D[] farLightmaps = conf.farLightmaps;
            for (int i = 0; i < lightmaps.Length; i++)
            {
                lightmaps[i] = new LightmapData();
                lightmaps[i].lightmapFar = farLightmaps[i];
            }
            this.SwitchLightprobes(((this.NatureController.LightCycle == LightCycle.Night ||
                                              this.NatureController.LightCycle == LightCycle.Evening)
                                             ? 1
                                             : 0));
            this.SwitchReflectionProbes(((this.NatureController.LightCycle == LightCycle.Night ||
                                                   this.NatureController.LightCycle == LightCycle.Evening)
                                                  ? 1
                                                  : 0));
            LightmapSettings.lightmaps = lightmaps;
            RenderSettings.skybox = conf.skybox;
            RenderSettings.ambientLight = conf.AmbientColor;
        }
    }

    /// <summary>
    /// Follows the same rule as LightmapMagic's probe switch, reading the sibling component's
    /// configurations: baked probes change only when the counts match.
    /// </summary>
    private void SwitchLightprobes(int confIndex) {
        var conf = this.GetComponent<LightmapMagic>().configurations[confIndex];

        if (conf.probesCoeff.Length > 0) {
            var newProbes = new UnityEngine.Rendering.SphericalHarmonicsL2[conf.probesCoeff.Length];
            for (int i = 0; i < conf.probesCoeff.Length; i++) {
                newProbes[i] = conf.probesCoeff[i].ToSphericalHarmonicsL2();
            }
            if (LightmapSettings.lightProbes != null && LightmapSettings.lightProbes.bakedProbes.Length == newProbes.Length) {
                LightmapSettings.lightProbes.bakedProbes = newProbes;
            }
        }
    }
    
    /// <summary>
    /// Pairs probes with baked textures by index, so the texture array must be at least as long as
    /// the probe array.
    /// </summary>
    private void SwitchReflectionProbes(int confIndex) {
        var conf = this.GetComponent<LightmapMagic>().configurations[confIndex];

        for (int i = 0; i < conf.reflectionProbes.Length; i++) {
            conf.reflectionProbes[i].bakedTexture = conf.reflectionProbesBakedTextures[i];
        }
    }
}
