// Stand-in for the Unity engine: the device description (SystemInfo) and the platform / language enums.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Russian = 30
	}

	public enum DeviceType
	{
		Desktop = 3
	}

	public enum NPOTSupport
	{
		Full = 2
	}

	// Describes the machine the game runs on, as a plain desktop without a GPU.
	public sealed class SystemInfo
	{
		/// <summary>
		/// Fixed text, as are the graphics values below; Unity reports the real device and GPU.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		/// <summary>
		/// The memory the .NET garbage collector may use, in MiB, which can be less than the
		/// installed RAM that Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int maxTextureSize { get { return 4096; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsShadows { get { return false; } }
		public static int supportsStencil { get { return 1; } }
		public static bool supportsVibration { get { return false; } }

		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return format == RenderTextureFormat.ARGB32;
		}
	}
}
