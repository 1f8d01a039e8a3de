using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Names from the root down, joined by '/', e.g. "UI Root/Camera/Panel".
        /// </summary>
        public static string GetPath(this GameObject go)
        {
            var path = go.name;
            for (var parent = go.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        public static bool HasComponent<T>(this GameObject go) where T : Component
        {
            return go.GetComponent<T>() != null;
        }

        /// <summary>
        /// The object's name without the "(Clone)" suffix Instantiate adds, so an instance gives
        /// the name of its prefab.
        /// </summary>
        public static string GetPrefabName(this GameObject go)
        {
            const string cloneSuffix = "(Clone)";
            var name = go.name;
            while (name.EndsWith(cloneSuffix))
            {
                name = name.Substring(0, name.Length - cloneSuffix.Length).TrimEnd();
            }
            return name;
        }

        /// <summary>
        /// The first descendant with the given name, searched as TransformExtensions.FindChildByName
        /// does; null when there is none.
        /// </summary>
        public static GameObject FindChildRecoursively(this GameObject go, string name)
        {
            var child = go.transform.FindChildByName(name);
            return child != null ? child.gameObject : null;
        }
    }
}
