// Stand-in for UnityDI: a MonoBehaviour that has its [Dependency] properties set when it wakes.
using UnityEngine;

namespace UnityDI.SceneObjectBinding
{
	public class SceneObject : MonoBehaviour
	{
		// The container scene objects and commands build themselves up with; set by the
		// SceneObjectBuilder that GameMain creates.
		public static Container Builder { get; set; }

		public virtual void Awake()
		{
			if (Builder == null)
			{
				Debug.LogWarning("SceneObject " + name + " (" + GetType().Name + ") woke before any SceneObjectBuilder exists: not injected");
				return;
			}
			Builder.BuildUp(this);
		}
	}
}
