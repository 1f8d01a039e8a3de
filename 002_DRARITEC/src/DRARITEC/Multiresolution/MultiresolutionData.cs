/*
 * A ScriptableObject asset, loaded from Resources under a fixed name, that holds the resolution
 * list, the reference font and material names, the manual height overrides and the authoring size.
 * OnEnable fills in defaults for fields that were never set. The order of Resolutions matters: the
 * last entry is the source atlas resolution and every earlier entry is a dependant.
 */
using System.Collections.Generic;

namespace DRARITEC.Multiresolution {
	public partial class MultiresolutionData : UnityEngine.ScriptableObject {
		public const string FileName = "MultiresolutionData";

		public ResolutionData[] Resolutions;
		public string[] ReferenceFonts;
		public string[] ReferenceMaterials;

		public ManualHeightOverride[] ManualHeightOverrides;

		public int AuthoringWidth;
		public int AuthoringHeight;

		public ResolutionData SourceAtlasResolution {
			get {
				// The array must hold at least one entry, because the last one is read without a
				// check.
				return Resolutions[Resolutions.Length - 1];
			}
		}

		public IEnumerable<ResolutionData> DependantAtlasResolutions {
			get {
				for(var i = 0; i < Resolutions.Length - 1; ++i) {
					yield return Resolutions[i];
				}
			}
		}

		public void OnEnable() {
			hideFlags = UnityEngine.HideFlags.None;
			// The reference font and material arrays are reset only when Resolutions is missing
			// too, together with the single default entry.
			if(Resolutions == null) {
				Resolutions = new ResolutionData[] {
					new ResolutionData() {
						Name = "HD",
						PixelSize = 1.0f,
						MaximumHeight = 1366
					}
				};
				ReferenceFonts = new string[0];
				ReferenceMaterials = new string[0];
			}
			if(ManualHeightOverrides == null) {
				ManualHeightOverrides = new ManualHeightOverride[0];
			}
			// A width of zero means unset. The current screen orientation then picks the default,
			// so a portrait screen gets 640x960.
			if(AuthoringWidth == 0) {
				if(UnityEngine.Screen.height > UnityEngine.Screen.width) {
					AuthoringWidth = 640;
					AuthoringHeight = 960;
				} else {
					AuthoringWidth = 960;
					AuthoringHeight = 640;
				}
			}
		}

		public static MultiresolutionData Load() {
			var dataGo = UnityEngine.Resources.Load<MultiresolutionData>(FileName);
			// The method logs the failure and still returns null, so callers must check the
			// result.
			if(dataGo == null) {
				UnityEngine.Debug.Log($"Can't load '{nameof(MultiresolutionData)}' from resources.");
			}
			return dataGo;
		}
	}
}
