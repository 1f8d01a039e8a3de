/*
 * Drives application startup in three steps once dependencies are injected. OnInjected locks GUI
 * input and plays the logo video. The end of that video triggers InitApp, which initializes
 * VKMediation, unlocks input and spawns a persistent AppListener. About 0.1 seconds later,
 * InitStageTwo configures debug drawing and the frame rate, initializes quest scenarios and loads
 * the player's last scene.
 */
using DRARITEC.Patrol.Notifications;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Audio;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Video;
using DRARITEC.Patrol.VK;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Statistics;
using DRARITEC.Unity.DebugUtils;

namespace DRARITEC.Patrol
{
    internal sealed class ApplicationInitializer : IDependent
    {
        [Dependency]
        public WindSetupCS WindSetupCs { get; set; }

        [Dependency]
        public ISaveController SaveController { get; set; }

        [Dependency]
        public NotificationsManager NotificationsManager { get; set; }

        [Dependency]
        public MusicController MusicController { get; set; }

        [Dependency]
        public IGuiRoot IGuiRoot { get; set; }

        [Dependency]
        public IVKMediation VKMediation { get; set; }

        [Dependency]
        public QuestScenarioRunner QuestScenarioRunner { get; set; }

        [Dependency]
        public ISceneManager ISceneManager { get; set; }

        [Dependency]
        public StatisticsService StatisticsService { get; set; }

        [Dependency]
        public VideoCamera VideoCamera { get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { get; set; }

        [Dependency]
        public CameraManager CameraManager { get; set; }

        [Dependency]
        public IlluminationController IlluminationController { get; set; }

        [Dependency]
        public QuestScenarioManager QuestScenarioManager { get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        private GameObject _appListener;

        public void OnInjected()
        {
            // Subscribing before starting playback keeps the handler in place for whenever the
            // video finishes.
            VideoCamera.VideoFinished += InitApp;
            IGuiRoot.IsInputEnabled = false;
            VideoCamera.PlayVideoByName("i-ralnetor_logo_ru.mp4", true);
        }

        private void InitApp()
        {
            // Unsubscribing first makes InitApp a one-shot handler, so a later finished video does
            // not rerun startup.
            VideoCamera.VideoFinished -= InitApp;
            VKMediation.Init();

            IGuiRoot.IsInputEnabled = true;
            _appListener = new GameObject("APP INIT");
            // DontDestroyOnLoad keeps the listener, and with it the save-on-pause and quit
            // handling, alive across scene loads.
            GameObject.DontDestroyOnLoad(_appListener);
            _appListener.AddComponent<AppListener>();

            // The second stage is deferred through RuntimeTimer rather than run in this call.
            RuntimeTimer.Invoke(InitStageTwo, 0.1f);
        }

        private void InitStageTwo()
        {
            DebugDraw.Instance.SetRendererType(DebugDraw.RendererType.DEBUG);
            DebugDraw.Instance.DepthTest = true;
            DebugDraw.Instance.Duration = 3;
            Application.targetFrameRate = 60;
            QuestScenarioRunner.Initialize();
        
            // Scene loading comes last, after the quest scenario runner has been initialized.
            ISceneManager.LoadLastPlayerScene();
        }
    }
}
