/*
 * Removes itself as soon as Awake or Start runs, in edit mode and play mode alike, so any instance
 * left on an object is stripped.
 */
using UnityEngine;

namespace NGUI.Multiresolution
{
	[ExecuteInEditMode]
	public class UIPixelValuesScale : MonoBehaviour
	{
		public void Awake()
		{
			DestroyImmediate(this);
		}

		public void Start()
		{
			DestroyImmediate(this);
		}
	}
}
