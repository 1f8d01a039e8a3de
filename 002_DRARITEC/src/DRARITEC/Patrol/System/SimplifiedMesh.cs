using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRARITEC.Patrol.System
{
/// <summary>
/// Add to a mesh that should only be visible when baking geom
/// </summary>
[ExecuteInEditMode]
public class SimplifiedMesh : MonoBehaviour
{
	/// <summary>
	/// Must sit next to a MeshRenderer; each method here uses it without a null check.
	/// </summary>
	private MeshRenderer _renderer;
	private bool _wasEnabled;
	
	public void Awake()
	{
		_renderer = GetComponent<MeshRenderer>();
		
		// Only hidden in play mode; because of ExecuteInEditMode it stays visible while editing.
		if (Application.isPlaying)
		{
			_renderer.enabled = false;
		}
	}

	/// <summary>
	/// Stores the earlier state so OnPostBake can restore it; the two must be called in pairs, or a
	/// second OnPreBake overwrites the stored state with true.
	/// </summary>
	public void OnPreBake()
	{
		_wasEnabled = _renderer.enabled;
		SetRendererEnabled(true);
	}

	public void OnPostBake()
	{
		SetRendererEnabled(_wasEnabled);
	}

	public void SetRendererEnabled(bool rendererEnabled)
	{
		_renderer.enabled = rendererEnabled;
	}
}
}
