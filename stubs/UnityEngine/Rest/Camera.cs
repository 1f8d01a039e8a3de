// Stand-in for the Unity engine: Camera (nothing is drawn; the projections are computed from the transform),
// Screen, lights and the scene's lighting / quality settings, GL and Gizmos (no-ops).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2
	}

	public enum FogMode
	{
		Linear = 1,
		ExponentialSquared = 3
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720; Unity reports the actual window or display size.
		/// </summary>
		static int widthValue = 1280;
		static int heightValue = 720;

		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
		/// <summary>
		/// Settable and fixed at 320; Unity's dpi is read-only and reports the display's density.
		/// </summary>
		public static float dpi { get; set; } = 320f;
	}

	public class Camera : Behaviour
	{
		public static Camera current { get; internal set; }

		// The first enabled camera tagged "MainCamera", as the engine finds it.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.isActiveAndEnabled)
					{
						list.Add(c);
					}
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		public float[] layerCullDistances { get; set; } = new float[32];
		public bool layerCullSpherical { get; set; }
		internal Shader replacementShader;
		internal string replacementTag;

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				int w = targetTexture != null ? targetTexture.width : Screen.width;
				int h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
			set
			{
				int w = targetTexture != null ? targetTexture.width : Screen.width;
				int h = targetTexture != null ? targetTexture.height : Screen.height;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		float aspectValue = -1f;

		public float aspect
		{
			get
			{
				if (aspectValue > 0f)
				{
					return aspectValue;
				}
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { aspectValue = value; }
		}

		public void CopyFrom(Camera other)
		{
			if (other == null)
			{
				return;
			}
			fieldOfView = other.fieldOfView;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			depth = other.depth;
			cullingMask = other.cullingMask;
			eventMask = other.eventMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			rect = other.rect;
			targetTexture = other.targetTexture;
			layerCullDistances = (float[])other.layerCullDistances.Clone();
			layerCullSpherical = other.layerCullSpherical;
			aspectValue = other.aspectValue;
			if (transform != null && other.transform != null)
			{
				transform.position = other.transform.position;
				transform.rotation = other.transform.rotation;
			}
		}

		/// <summary>
		/// Only stores the shader and tag; nothing is rendered with them, unlike Unity.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}

		// Half sizes of the view at distance 1 (perspective) or in world units (orthographic).
		void HalfExtents(out float halfW, out float halfH)
		{
			if (orthographic)
			{
				halfH = orthographicSize;
			}
			else
			{
				halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			}
			halfW = halfH * aspect;
		}

		Vector3 CameraPosition { get { return transform != null ? transform.position : Vector3.zero; } }
		Quaternion CameraRotation { get { return transform != null ? transform.rotation : Quaternion.identity; } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfW;
			float halfH;
			HalfExtents(out halfW, out halfH);
			float x = position.x * 2f - 1f;
			float y = position.y * 2f - 1f;
			Vector3 local;
			if (orthographic)
			{
				local = new Vector3(x * halfW, y * halfH, position.z);
			}
			else
			{
				local = new Vector3(x * halfW * position.z, y * halfH * position.z, position.z);
			}
			return CameraPosition + CameraRotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(near, CameraRotation * Vector3.forward);
			}
			return new Ray(near, near - CameraPosition);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class ReflectionProbe : Behaviour
	{
		public Texture bakedTexture { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public sealed class LightProbes : Object
	{
		public Rendering.SphericalHarmonicsL2[] bakedProbes { get; set; } = new Rendering.SphericalHarmonicsL2[0];
	}

	public sealed class LightmapSettings : Object
	{
		static LightmapData[] lightmapList = new LightmapData[0];

		public static LightmapData[] lightmaps
		{
			get { return lightmapList; }
			set { lightmapList = value ?? new LightmapData[0]; }
		}

		public static LightProbes lightProbes { get; set; }
	}

	public sealed class RenderSettings : Object
	{
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox { get; set; }
	}

	public sealed class QualitySettings : Object
	{
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;

		public static string[] names { get { return (string[])levelNames.Clone(); } }
		public static int antiAliasing { get; set; }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		/// <summary>
		/// applyExpensiveChanges is ignored; in Unity it decides whether costly changes such as
		/// anti-aliasing apply at once. The six level names are fixed here, not read from the
		/// project's quality settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < levelNames.Length)
			{
				level = index;
			}
		}
	}

	/// <summary>
	/// Every call is a no-op; Unity draws the immediate-mode geometry.
	/// </summary>
	public sealed class GL
	{
		public const int TRIANGLES = 4;
		public const int LINES = 1;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	/// <summary>
	/// The draw calls are no-ops, where Unity draws them in the scene view; color is only stored.
	/// </summary>
	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.Rendering
{
	// Third-order spherical harmonics for light probes: 3 colour channels x 9 coefficients.
	[Serializable]
	public struct SphericalHarmonicsL2
	{
		float[] coefficients;

		/// <summary>
		/// A struct that was never written reads 0 for any index, even one outside 0..26, where
		/// Unity throws.
		/// </summary>
		public float this[int rgb, int coefficient]
		{
			get { return coefficients == null ? 0f : coefficients[rgb * 9 + coefficient]; }
			set
			{
				// copy on write, so that copies of the struct never share coefficients
				float[] next = coefficients == null ? new float[27] : (float[])coefficients.Clone();
				next[rgb * 9 + coefficient] = value;
				coefficients = next;
			}
		}

		public static SphericalHarmonicsL2 operator *(SphericalHarmonicsL2 lhs, float rhs)
		{
			SphericalHarmonicsL2 r = new SphericalHarmonicsL2();
			for (int c = 0; c < 3; c++)
			{
				for (int i = 0; i < 9; i++)
				{
					r[c, i] = lhs[c, i] * rhs;
				}
			}
			return r;
		}

		public static SphericalHarmonicsL2 operator *(float lhs, SphericalHarmonicsL2 rhs)
		{
			return rhs * lhs;
		}

		public static SphericalHarmonicsL2 operator +(SphericalHarmonicsL2 lhs, SphericalHarmonicsL2 rhs)
		{
			SphericalHarmonicsL2 r = new SphericalHarmonicsL2();
			for (int c = 0; c < 3; c++)
			{
				for (int i = 0; i < 9; i++)
				{
					r[c, i] = lhs[c, i] + rhs[c, i];
				}
			}
			return r;
		}
	}
}
