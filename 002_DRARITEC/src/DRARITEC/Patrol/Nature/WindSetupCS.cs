/*
 * Pushes wind colours, per-layer cull distances and legacy shader parameters into global shader
 * state once the camera has been injected.
 */
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Nature
{
	public class WindSetupCS : IDependent {
		private Color _wind = new Color (0.1f, 0.1f, 0.1f, 0.07f);
		private float _windFrequency = 2f;
		private float _grassWindFrequency = 2f;

		//Temp const distance
		private float _treeDistance = 200f;
		private float _mediumDetailsDistance = 45f;

		//For legacy shader
		private Color VertexLitTranslucencyColor = new Color (0.73f, 0.85f, 0.4f, 1f);
		private float ShadowStrength = 0.8f;

		[Dependency]
		public Camera Camera { get; private set; }

		public void OnInjected ()
		{
			Shader.SetGlobalColor ("_Wind", _wind);
			Shader.SetGlobalColor ("_GrassWind", _wind);

			// The array has one entry per Unity layer. Entries left at zero use the camera's far
			// clip plane, so only layers 8 and 9 get the 200 and 45 unit limits.
			float[] distandes = new float[32];
			distandes [8] = _treeDistance;
			distandes [9] = _mediumDetailsDistance;
			Camera.layerCullDistances = distandes;

			//For legacy shader
			Shader.SetGlobalColor("_TranslucencyColor", VertexLitTranslucencyColor);
			Shader.SetGlobalFloat("_TranslucencyViewDependency;", 0.65f);
			Shader.SetGlobalFloat("_ShadowStrength;", ShadowStrength);
			Shader.SetGlobalFloat("_ShadowOffsetScale;", 1.0f);
		}
	}

}
