/*
 * Serializable data entries for the resolution setup. A resolution entry holds a name, a pixel
 * size, a maximum screen height and two key/value tables that map font names and material names to
 * replacement resource paths. A manual height override maps a screen size to a fixed UI height.
 * Every lookup is a linear first-match search, and it returns null or -1 when nothing matches.
 */
using System;

namespace DRARITEC.Multiresolution {
	public partial class MultiresolutionData {
		[Serializable]
		public class ResolutionData {
			[Serializable]
			public class StringKeyValue {
				public string Key;
				public string Value;

				public static string FindValue(StringKeyValue[] array, string key) {
					if(array == null || array.Length == 0) {
						return null;
					}
					// When keys are duplicated, the first entry wins.
					var index = Array.FindIndex(array, entry => entry.Key == key);
					return index == -1 ? null : array[index].Value;
				}
			}

			public string Name;
			public float PixelSize;
			public int MaximumHeight;

			public StringKeyValue[] FontReplacements;
			public StringKeyValue[] MaterialTextureReplacements;

			public string GetReplacementFontPath(string fontName) {
				return StringKeyValue.FindValue(FontReplacements, fontName);
			}

			public string GetReplacementTexturePath(string materialName) {
				return StringKeyValue.FindValue(MaterialTextureReplacements, materialName);
			}
		}

		[Serializable]
		public class ManualHeightOverride {
			public int ScreenHeight;
			/// <summary>
			/// A width of -1 works as a wildcard: the entry matches any width at its ScreenHeight.
			/// </summary>
			public int ScreenWidth = -1;
			public int ManualHeight;

			public static int FindOverrideIndex(ManualHeightOverride[] array, int screenWidth, int screenHeight) {
				if(array == null || array.Length == 0) {
					return -1;
				}

				// An exact width-and-height match is preferred over a wildcard entry. For example,
				// with entries {1080, 1920} and {1080, -1}, a 2340x1080 screen misses the first
				// pass and gets index 1 from the second.
				var index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == screenWidth);
				if(index == -1) {
					index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == -1);
				}

				return index;
			}
		}
	}
}
