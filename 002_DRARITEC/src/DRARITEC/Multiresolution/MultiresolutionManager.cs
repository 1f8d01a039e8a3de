/*
 * Picks the active resolution entry from MultiresolutionData by screen height, then swaps NGUI
 * atlases, fonts and material textures to that entry and sets UIRoot objects to constrained
 * scaling with a fixed manual height. Init stores the data and clears the current resolution.
 * SetupCurrentResolution must run afterwards before UpdateObject can do anything. The fixed height
 * comes from the manual overrides and is cached in _fixedHeight, which is recomputed each time
 * scaling parameters are updated. The methods that read the overrides need Init to have been given
 * non-null data.
 */
using System;using System.Collections.Generic;using System.Linq;using DRARITEC.Generic;using System.IO;using UnityEngine;

namespace DRARITEC.Multiresolution {
	public class MultiresolutionManager : IMultiresolutionManager {
		private const string EditorResolutionNameKey = "MultiresolutionEditorResolutionName";

		private int _fixedHeight;

		private MultiresolutionData _data;

		private MultiresolutionData.ResolutionData _currentResolution;

		public int FixedHeight {
			get {
				// A positive cached value is reused. Zero means not yet computed, which triggers
				// GetFixedHeight and stores its result.
				return _fixedHeight > 0 ? _fixedHeight : (_fixedHeight = this.GetFixedHeight());
			}
		}

		public IEnumerable<string> AvailableResolutions {
			get {
				// Returns an empty sequence without data, while AvailableResolutionData below
				// returns null in the same case.
				return _data != null && _data.Resolutions != null
					? _data.Resolutions.Select(entry => entry.Name)
					: new string[0];
			}
		}

		public IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData {
			get {
				return _data != null && _data.Resolutions != null
					? _data.Resolutions
					: null;
			}
		}

		public string CurrentResolution {
			get {
				return _currentResolution == null ? (string)null : _currentResolution.Name;
			}
		}

		public MultiresolutionData.ResolutionData CurrentResolutionData {
			get {
				return _currentResolution;
			}
		}

		public int CurrentManualHeightOverideIndex {
			get {
				// Returns -1 before Init or when the data has no resolution list.
				if(_data != null && _data.Resolutions != null) {
					var screenSize = GetScreenSize();
					return MultiresolutionData.ManualHeightOverride.FindOverrideIndex(_data.ManualHeightOverrides, screenSize.First, screenSize.Second);
				}

				return -1;
			}
		}

		public void Init(MultiresolutionData data) {
			this._data = data;
			// Clearing the current entry makes the next SetupCurrentResolution treat its pick as a
			// change and reload assets.
			this._currentResolution = null;
		}

		/// <summary>
		/// Returns false when there is no data or when the chosen name matches no entry. With
		/// force, assets are reloaded even if the resolution is unchanged.
		/// </summary>
		public bool SetupCurrentResolution(bool force = false) {
			if(this._data != null && this._data.Resolutions != null) {
				var resolutionName = DetermineBestResolution();

				var resolution = Array.Find(_data.Resolutions, entry => entry.Name == resolutionName);
				if(resolution != null) {
					// This is a reference comparison, so assets are swapped only when a different
					// entry object is picked.
					if(resolution != _currentResolution || force) {
						_currentResolution = resolution;
						this.UpdateLoadedObjects();
					}
				} else {
					Debug.LogWarning($"Can't switch resolution to \"{resolutionName}\". Unknown resolution.");
					return false;
				}

				// This runs even when the resolution did not change, so UI roots still pick up the
				// current screen height.
				this.UpdateAllScalingParams();
			} else {
				return false;
			}

			return true;
		}

		public void UpdateObject(GameObject go) {
			if(_currentResolution != null) {
				// Only the first UIRoot found under the object is rescaled.
				var root = go.GetComponentInChildren<UIRoot>();
				if(root != null) {
					UpdateScalingParams(root);
				}
			} else {
				Debug.LogError("Current resolution has not been set!");
			}
		}

		public static DraritecTuple<int, int> GetScreenSize() {
			return DraritecTuple.New(Screen.width, Screen.height);
		}

		/// <summary>
		/// Walks the entries in list order and stops at the first whose MaximumHeight is at least
		/// the screen height. If none fits, the last entry's name is kept. For example, with SD
		/// (480) and HD (1366), a 1080-high screen skips SD and picks HD, and a 2000-high screen
		/// also ends on HD. An empty list gives null.
		/// </summary>
		private string DetermineBestResolution() {
			var screenSize = GetScreenSize();
			var resolutionName = (string)null;

			if(_data != null && _data.Resolutions != null) {
				foreach(var resolution in _data.Resolutions) {
					resolutionName = resolution.Name;
					if(screenSize.Second <= resolution.MaximumHeight) {
						break;
					}
				}
			}

			return resolutionName;
		}

		private void UpdateLoadedObjects() {
			if(_currentResolution != null) {
				this.SwitchAtlases();
				this.SwitchFonts();
				this.SwitchMaterials();
			}
		}

		/// <summary>
		/// Entry 0 of ManualHeightOverrides is the fallback when no override matches the screen.
		/// With no entries, the screen height is used.
		/// </summary>
		private int GetFixedHeight() {
			var screenSize = GetScreenSize();
			var screenWidth = screenSize.First;
			var screenHeight = screenSize.Second;
			var overrideIndex = MultiresolutionData.ManualHeightOverride.FindOverrideIndex(_data.ManualHeightOverrides, screenWidth, screenHeight);
			if(overrideIndex != -1) {
				return _data.ManualHeightOverrides[overrideIndex].ManualHeight;
			}
			if(!_data.ManualHeightOverrides.Any()) {
				return screenHeight;
			}
			return _data.ManualHeightOverrides[0].ManualHeight;
		}

		private void SwitchAtlases() {
			// FindObjectsOfTypeAll also returns inactive objects, and each atlas is asked to
			// refresh itself for the new resolution.
			var atlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
			foreach(var atlas in atlases) {
				atlas.ForceUpdateMultiresolution();
			}
		}

		private void SwitchFonts() {
			var fonts = Resources.FindObjectsOfTypeAll(typeof(UIFont)) as UIFont[];
			// Only reference fonts already loaded are switched; names with no loaded font are
			// skipped silently.
			foreach(var referenceFontName in _data.ReferenceFonts) {
				var referenceFont = Array.Find(fonts, entry => entry.name == referenceFontName);
				if(referenceFont == null) {
					continue;
				}

				var replacementPath = _currentResolution.GetReplacementFontPath(referenceFontName);
				var replacementFileName = Path.GetFileName(replacementPath);
				// Skips the load when the current replacement's name already equals the file-name
				// part of the target path, for example "Main" from "Fonts/HD/Main".
				if(referenceFont.replacement != null && referenceFont.replacement.name == replacementFileName) {
					continue;
				}

				// The replacement is loaded as a GameObject prefab, and its UIFont component
				// becomes the new replacement.
				var replacementFontGo = Resources.Load(replacementPath, typeof(GameObject)) as GameObject;
				var replacementFont = replacementFontGo == null ? null : replacementFontGo.GetComponent<UIFont>();
				if(replacementFont != null) {
					referenceFont.replacement = replacementFont;
				} else {
					Debug.LogError($"Can't load replacement font for \"{referenceFontName}\": {replacementPath}");
				}
			}
		}

		private void SwitchMaterials() {
			var materials = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
			foreach(var referenceMaterialName in _data.ReferenceMaterials) {
				// Runtime copies of a material carry the " (Instance)" suffix in Unity, so both
				// the shared material and its instances are retargeted.
				var referenceMaterialInstanceName = referenceMaterialName + " (Instance)";
				var referenceMaterials = Array.FindAll(materials, entry => entry.name == referenceMaterialName || entry.name == referenceMaterialInstanceName);
				foreach(var referenceMaterial in referenceMaterials) {
					var replacementPath = _currentResolution.GetReplacementTexturePath(referenceMaterialName);
					var replacementFileName = Path.GetFileName(replacementPath);
					if(referenceMaterial.mainTexture != null && referenceMaterial.mainTexture.name == replacementFileName) {
						continue;
					}

					// A texture whose name already matches was skipped above, so a load happens
					// only for an actual change.
					var replacementTexture = Resources.Load(replacementPath, typeof(Texture)) as Texture;
					if(replacementTexture != null) {
						referenceMaterial.mainTexture = replacementTexture;
					} else {
						Debug.LogError($"Can't load replacement texture for material \"{referenceMaterialName}\": {replacementPath}");
					}
				}
			}
		}

		private void UpdateAllScalingParams() {
			// FindObjectsOfType returns only active loaded objects, unlike the
			// FindObjectsOfTypeAll calls above.
			this.UpdateScalingParams(UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)) as UIRoot[]);
		}

		private void UpdateScalingParams(params UIRoot[] roots) {
			// The height is recomputed here even when no roots are passed, which refreshes the
			// cache read by FixedHeight.
			_fixedHeight = GetFixedHeight();

			foreach(var root in roots) {
				root.scalingStyle = UIRoot.Scaling.Constrained;
				root.manualHeight = _fixedHeight;
			}
		}

		private void MakeAllPixelPerfect() {
			var roots = UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)) as UIRoot[];
			// Runs NGUI's MakePixelPerfect on the transform of each active root.
			foreach(var root in roots) {
				NGUITools.MakePixelPerfect(root.transform);
			}
		}
	}
}
