/*
 * Unity component whose Awake logs build, device and hardware details, then pushes the device's
 * chosen settings into Unity's quality level and target frame rate. Reading Device.Instance here
 * triggers Device's one-time detection and table lookup if nothing has touched it yet. The dumps
 * run before ApplyDeviceSettings, so the log shows the values just before they take effect.
 */
using UnityEngine;
using System;
using System.Text;
using DRARITEC;
using DRARITEC.BuildUtils;

namespace DRARITEC.Unity.Platform
{
	public class PlatformInitializer : MonoBehaviour
	{
		/// <summary>
		/// Awake runs once when the object loads, before Start, so quality and frame rate are set
		/// early in the scene's life.
		/// </summary>
		public void Awake ()
		{
			DumpBuildInfo ();
			DumpDeviceInfo ();
			DumpSystemInfo ();

			ApplyDeviceSettings ();
		}

		#region Quality setup

		private void ApplyDeviceSettings ()
		{
            // Any row matched in the device table is already reflected in these settings.
            DeviceSettings settings = Device.Instance.Settings;
            Debug.Log("Device settings: " + settings);
			// QualityProfile is stored as a name and mapped back to its index: names Low, Medium,
			// High with profile Medium give 1. A name missing from the list gives -1, which is
			// passed on unchanged.
			int qualityLevel = Array.IndexOf(QualitySettings.names, settings.QualityProfile);

			Debug.Log ("Quality level: " + qualityLevel);
			QualitySettings.SetQualityLevel (qualityLevel);

			// Apply TargetFPS
			Application.targetFrameRate = settings.TargetFPS;
		}

		#endregion

		#region Information Dumping

		private static void DumpBuildInfo ()
		{
            Debug.Log("Build information:\n" + BuildInfo.AsString(true));
		}

		/// <summary>
		/// Reports Device's chosen values next to the current screen size and dpi.
		/// </summary>
		private void DumpDeviceInfo ()
		{
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Device information:");
            sb.AppendLine("ModelName = " + Device.Instance.ModelName);
            sb.AppendLine("OS = " + Device.Instance.OS);
            // AppendFormat adds no line break of its own, so the explicit \n keeps the next entry
            // on its own line.
            sb.AppendFormat("ScreenResolution = {0}x{1}, {2} dpi\n", Screen.width, Screen.height, Screen.dpi);
            sb.AppendLine("EnableAntialiasing = " + Device.Instance.Settings.EnableAntialiasing);
            sb.AppendLine("ShadowsType = " + Device.Instance.Settings.ShadowsType);
            sb.AppendLine("QualityProfile = " + Device.Instance.Settings.QualityProfile);
            sb.AppendLine("Target FPS = " + Device.Instance.Settings.TargetFPS);

            Debug.Log(sb);
		}

		/// <summary>
		/// Reads SystemInfo directly rather than through Device, so these are the raw values Unity
		/// reports.
		/// </summary>
		private static void DumpSystemInfo ()
		{
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("System information:");
            sb.AppendLine("deviceModel = " + SystemInfo.deviceModel);
            sb.AppendLine("deviceName = " + SystemInfo.deviceName);
            sb.AppendLine("deviceType = " + SystemInfo.deviceType);
            sb.AppendLine("graphicsDeviceID = " + SystemInfo.graphicsDeviceID);
            sb.AppendLine("graphicsDeviceName = " + SystemInfo.graphicsDeviceName);
            sb.AppendLine("graphicsDeviceVendor = " + SystemInfo.graphicsDeviceVendor);
            sb.AppendLine("graphicsDeviceVendorID = " + SystemInfo.graphicsDeviceVendorID);
            sb.AppendLine("graphicsDeviceVersion = " + SystemInfo.graphicsDeviceVersion);
            sb.AppendLine("graphicsDeviceVersion = " + SystemInfo.graphicsDeviceVersion);
            sb.AppendLine("graphicsShaderLevel = " + SystemInfo.graphicsShaderLevel);
            sb.AppendLine("maxTextureSize = " + SystemInfo.maxTextureSize);
            sb.AppendLine("npotSupport = " + SystemInfo.npotSupport);
            sb.AppendLine("operatingSystem = " + SystemInfo.operatingSystem);
            sb.AppendLine("processorCount = " + SystemInfo.processorCount);
            sb.AppendLine("processorType = " + SystemInfo.processorType);

            Debug.Log(sb);

            // The report is split over two log messages; the second one starts from a fresh
            // builder.
            sb = new StringBuilder();

            sb.AppendLine("supportedRenderTargetCount = " + SystemInfo.supportedRenderTargetCount);
            sb.AppendLine("supports3DTextures = " + SystemInfo.supports3DTextures);
            sb.AppendLine("supportsAccelerometer = " + SystemInfo.supportsAccelerometer);
            sb.AppendLine("supportsComputeShaders = " + SystemInfo.supportsComputeShaders);
            sb.AppendLine("supportsGyroscope = " + SystemInfo.supportsGyroscope);
            sb.AppendLine("supportsImageEffects = " + SystemInfo.supportsImageEffects);
            sb.AppendLine("supportsInstancing = " + SystemInfo.supportsInstancing);
            sb.AppendLine("supportsLocationService = " + SystemInfo.supportsLocationService);
            sb.AppendLine("supportsRenderTextures = " + SystemInfo.supportsRenderTextures);
            sb.AppendLine("supportsShadows = " + SystemInfo.supportsShadows);
            sb.AppendLine("supportsStencil = " + SystemInfo.supportsStencil);
            sb.AppendLine("supportsVibration = " + SystemInfo.supportsVibration);

            sb.AppendLine("systemMemorySize = " + SystemInfo.systemMemorySize);

            sb.Append("SupportsRenderTextureFormat = ");

            // Enum.GetValues yields every RenderTextureFormat member, and each one the device
            // supports is appended followed by ", ", which leaves a trailing separator at the end.
            foreach (object renderTextureFormat in Enum.GetValues(typeof(RenderTextureFormat)))
            {
                if (SystemInfo.SupportsRenderTextureFormat((RenderTextureFormat)renderTextureFormat))
                {
                    sb.Append(renderTextureFormat + ", ");
                }
            }

            Debug.Log(sb);
		}

		#endregion
	}
}
