/*
 * Swaps the camera's behaviour components each time the scene manager finishes a teleport, and can
 * place the camera at its start position beside a spawner. After injection it listens to
 * OnTeleportComplete. Each event first removes every camera component this class manages, then
 * adds either the attic set (zoom and scroll) or the world set (outline, object fading, following,
 * start correction). SetStartPosition reads the current scene's entry from CameraLevelSettings and
 * hands it to CamStartPositionCorrection. OnDispose drops the subscription made in OnInjected.
 */
using System.Linq;
using Assets.Scripts.Camera;
using DRARITEC.Patrol.Cinematic;
using DRARITEC.Patrol.Cinematic.TouchControllers;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using UnityDI;

public class CameraManager : IDependent
{

    [Dependency]
    public UnityEngine.Camera Camera { get; private set; }

    [Dependency]
    public ISceneManager SceneManager { get; private set; }

    [Dependency]
    public CameraLevelSettings CameraLevelSettings { get; private set; }

    public void OnInjected()
    {
        SceneManager.OnTeleportComplete += SetCameraSettings;
    }

    public void OnDispose()
    {
        SceneManager.OnTeleportComplete -= SetCameraSettings;
    }
    /// <summary>
    /// Does nothing in the attic scene or when no CameraSetting matches the current scene.
    /// Otherwise it reuses or adds the correction component and moves the camera at once.
    /// </summary>
    public void SetStartPosition(UnityEngine.GameObject spawner)
    {
        if (SceneManager.CurrentScene != Teleport.TELEPORT_ATTIC)
        {
            var camStartPositionCorrection = Camera.gameObject.GetComponent<CamStartPositionCorrection>();
            if (camStartPositionCorrection == null)
            {
                camStartPositionCorrection = Camera.gameObject.AddComponent<CamStartPositionCorrection>();
            }
            // FirstOrDefault takes the earliest entry for the scene, so later entries with the
            // same Teleport are ignored.
            var camSettings =
                CameraLevelSettings.CameraSettings.FirstOrDefault(x => x.Teleport == SceneManager.CurrentScene);
            if (camSettings != null)
            {
                camStartPositionCorrection.DistanceFromChar = camSettings.DistanceFromChar;
                camStartPositionCorrection.GlobalConstantRotation = camSettings.GlobalConstantRotation;
                camStartPositionCorrection.Target = spawner;
                camStartPositionCorrection.CorrectPos();
            }
        }
    }

    private void SetCameraSettings(Teleport teleport)
    {
        // Clearing first means a teleport between two world scenes still rebuilds the world set,
        // and no attic controller survives into a world scene, nor the reverse.
        DeleteAllComponents();

        switch (teleport)
        {
            case Teleport.TELEPORT_ATTIC:
                {
                    SetAtticState();
                    break;
                }
            default:
                {
                    SetWorldState();
                    break;
                }
        }
    }

    private void SetWorldState()
    {
        if (Camera.gameObject.GetComponent<CameraOutlineEffect>() == null)
            Camera.gameObject.AddComponent<CameraOutlineEffect>();

        if (Camera.gameObject.GetComponent<CameraFadeObjects>() == null)
            Camera.gameObject.AddComponent<CameraFadeObjects>();

        var auto = Camera.gameObject.GetComponent<FollowTargetAutoOffset>();
        if (auto == null)
        {
            auto = Camera.gameObject.AddComponent<FollowTargetAutoOffset>();
        }
        // Resetting the flag makes FollowTargetAutoOffset capture a fresh offset from the camera's
        // position on its next update that has a registered agent.
        auto.AgentRegistered = false;



        if (Camera.gameObject.GetComponent<CamStartPositionCorrection>() == null)
            Camera.gameObject.AddComponent<CamStartPositionCorrection>();
    }

    private void SetAtticState()
    {
        if (Camera.gameObject.GetComponent<CameraZoomController>() == null)
            Camera.gameObject.AddComponent<CameraZoomController>();

        if (Camera.gameObject.GetComponent<CameraScrollController>() == null)
            Camera.gameObject.AddComponent<CameraScrollController>();


    }

    /// <summary>
    /// DestroyImmediate is needed because Destroy defers removal to the end of the frame. The
    /// GetComponent checks in SetWorldState or SetAtticState would then still find the old
    /// component and skip adding it, leaving the camera without it once the deferred destroy runs.
    /// </summary>
    private void DeleteAllComponents()
    {
        if (Camera.gameObject.GetComponent<CameraOutlineEffect>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<CameraOutlineEffect>());

        if (Camera.gameObject.GetComponent<CameraFadeObjects>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<CameraFadeObjects>());


        if (Camera.gameObject.GetComponent<FollowTargetAutoOffset>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<FollowTargetAutoOffset>());

        if (Camera.gameObject.GetComponent<CamStartPositionCorrection>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<CamStartPositionCorrection>());

        if (Camera.gameObject.GetComponent<CameraZoomController>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<CameraZoomController>());

        if (Camera.gameObject.GetComponent<CameraScrollController>() != null)
            UnityEngine.Object.DestroyImmediate(Camera.gameObject.GetComponent<CameraScrollController>());
    }
}
