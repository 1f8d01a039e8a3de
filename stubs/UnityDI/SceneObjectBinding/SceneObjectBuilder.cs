// Stand-in for UnityDI: a container that also hands out components found on scene objects by path.
using UnityEngine;

namespace UnityDI.SceneObjectBinding
{
	public class SceneObjectBuilder : Container
	{
		public SceneObjectBuilder()
		{
			// The game's scene objects build themselves up through SceneObject.Builder, and
			// nothing else assigns it: the newest builder is the one they use.
			SceneObject.Builder = this;
		}

		public void RegisterSceneObject<T>(string path) where T : Component
		{
			RegisterSceneObject<T>(path, null);
		}

		public void RegisterSceneObject<T>(string path, string name) where T : Component
		{
			Component found = null;
			// Looked up at first use and again once the object found is destroyed (a scene load),
			// so a registration made before the object exists still resolves. Null while the
			// scene holds no such object: callers such as CameraScrollController retry.
			RegisterProvider(typeof(T), name, () =>
			{
				if (found == null)
				{
					var gameObject = GameObject.Find(path);
					found = gameObject != null ? gameObject.GetComponent<T>() : null;
				}
				return found == null ? null : found;
			});
		}
	}
}
