/*
 * Swaps every material slot of every child MeshRenderer to NewMaterial and can later put the
 * originals back. ChangeMaterial saves each renderer's shared materials by slot before it
 * overwrites them, and RevertChanges restores them by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Patrol.System
{
/// <summary>
/// replaces materials of child mesh renderers with NewMaterial
/// </summary>
public class ReplaceMaterial : MonoBehaviour {
	[SerializeField]
	public Material NewMaterial;
	public bool RevertActive { get; private set; }
	private Dictionary<MeshRenderer, List<Material>> _materialsBackUp;
	
	public void ChangeMaterial()
	{
		// The backup is rebuilt on each call, so a second ChangeMaterial without RevertChanges in
		// between saves NewMaterial as the original.
		_materialsBackUp = new Dictionary<MeshRenderer, List<Material>>();
		MeshRenderer[] meshRenderers = this.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			_materialsBackUp.Add(meshRenderer ,new List<Material>());
			foreach (Material material in meshRenderer.sharedMaterials)
			{
				_materialsBackUp[meshRenderer].Add(material);
			}
		}
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			// sharedMaterials returns a copy of the array, so the changes take effect only when it
			// is assigned back.
			Material[] materials = meshRenderer.sharedMaterials;
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i] = NewMaterial;
			}
			meshRenderer.sharedMaterials = materials;
		}
		RevertActive = true;
	}

	public void RevertChanges()
	{
		if (_materialsBackUp != null)
		{

			MeshRenderer[] meshRenderers = this.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				Material[] materials = meshRenderer.sharedMaterials;
				for (int i = 0; i < materials.Length; i++)
				{
					// Renderers that were added after ChangeMaterial are not in the backup, keep
					// their materials and log a message for each slot.
					if (materials.Length > i && _materialsBackUp.ContainsKey(meshRenderer))
					{
						materials[i] = _materialsBackUp[meshRenderer][i];
					}
					else
					{
						Debug.Log("Targeted mesh no longer exists!");
					}
				}
				meshRenderer.sharedMaterials = materials;
			}
			RevertActive = false;
			// Reset to an empty map, not null.
			_materialsBackUp = new Dictionary<MeshRenderer, List<Material>>();
		}
		else
		{
			Debug.LogError("No materials cache exists!");
		}
	}
}
}
