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
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
		Hungarian = 18
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}

	public enum NPOTSupport
	{
		None = 0,
		Restricted = 1,
		Full = 2
	}

	// Describes the machine the game runs on, as a plain desktop without a GPU.
	public sealed class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";

		static string uniqueId;

		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		// A fixed identifier for this run of the host (no hardware is read).
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueId == null)
				{
					uniqueId = Guid.NewGuid().ToString("N");
				}
				return uniqueId;
			}
		}

		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsMemorySize { get { return 0; } }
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
