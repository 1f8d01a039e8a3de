// Stand-in for the Dynamic Shadow Projector asset's shadow texture renderer: it keeps its culling mask.
using UnityEngine;

namespace DynamicShadowProjector
{
	public class ShadowTextureRenderer : MonoBehaviour
	{
		public int cameraCullingMask { get; set; }
	}
}
