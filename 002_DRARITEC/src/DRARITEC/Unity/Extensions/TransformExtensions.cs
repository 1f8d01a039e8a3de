using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class TransformExtensions
    {
        public static void SetLocalX(this Transform trans, float newX)
        {
            trans.localPosition = new Vector3(newX, trans.localPosition.y, trans.localPosition.z);
        }

        public static void SetLocalY(this Transform trans, float newY)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, newY, trans.localPosition.z);
        }

        public static void SetLocalZ(this Transform trans, float newZ)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, newZ);
        }

        public static void SetWorldX(this Transform trans, float newX)
        {
            trans.position = new Vector3(newX, trans.position.y, trans.position.z);
        }

        public static void SetWorldY(this Transform trans, float newY)
        {
            trans.position = new Vector3(trans.position.x, newY, trans.position.z);
        }

        public static void SetWorldZ(this Transform trans, float newZ)
        {
            trans.position = new Vector3(trans.position.x, trans.position.y, newZ);
        }

        public static void SetWorldXYZ(this Transform trans, float newX, float newY, float newZ)
        {
            trans.position = new Vector3(newX, newY, newZ);
        }

        public static void Reset(this Transform trans)
        {
            // These values are local, so the object ends up at its parent's origin, not the world
            // origin.
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
        }

        public static void Reparent(this Transform child, Transform parent)
        {
            // SetParent keeps the world pose, so the local values are cached and restored. The
            // object keeps the same offset relative to the new parent instead.
            Vector3 cachedUIPos = child.localPosition;
            Quaternion cachedUIRot = child.localRotation;
            Vector3 cachedUIScale = child.localScale;
            child.SetParent(parent);
            child.localPosition = cachedUIPos;
            child.localRotation = cachedUIRot;
            child.localScale = cachedUIScale;
        }

        public static IEnumerable<Transform> GetChildren(this Transform obj)
        {
            // childCount is read on every pass and children are fetched lazily. Adding or removing
            // children during enumeration shifts the indices.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                yield return obj.transform.GetChild(i);
            }
        }

        public static Transform SearchThroughChildrenWithTag(this Transform parent, string tag, bool recursively, bool onlyActive = true)
        {
            // Stays null if no child matches.
            Transform result = null;
            SearchWithTagReference(parent, tag, ref result, recursively, onlyActive);
            return result;
        }

        /// <summary>
        /// Takes IEnumerable because enumerating a Transform yields its direct children.
        /// </summary>
        static void SearchWithTagReference(IEnumerable parent, string tag, ref Transform result, bool recursively, bool onlyActive)
        {
            foreach (Transform child in parent)
            {
                // Skipping an inactive child also skips its entire subtree.
                if (onlyActive && child.gameObject.activeSelf == false)
                    continue;

                // Each child is checked before its descendants, so the search is depth-first.
                if (child.tag == tag)
                {
                    result = child;
                    break;
                }

                if (recursively)
                    SearchWithTagReference(child, tag, ref result, true, onlyActive);

                if (result != null)
                    break;
            }
        }

        /// <summary>
        /// Recursively finds the first child transform with a given name.
        /// </summary>
        /// <param name="xform">The transform to start at.</param>
        /// <param name="name">The name of the child transform to find.</param>
        /// <returns>The Transform associated with the game object.</returns>
        public static Transform FindChildByName(this Transform xform, string name)
    {
        // First try the standard Find method,
        Transform transform = xform.Find(name);

        // if we found it - return
        if (transform != null)
            return transform;

        // otherwise iterate children and call recursively,
        for (int i = 0; i < xform.childCount; ++i)
        {
            // till we found it
            transform = FindChildByName(xform.GetChild(i), name);

            // then return
            if (transform != null)
                return transform;

        }

        // otherwise the transform cannot be found - return null
        return null;
    }

        /// <summary>
		/// Gets the full path for a transform.
		/// </summary>
		/// <param name="target"> The transform to get the path for</param>
		/// <param name="startingPoint">The ancestor to calculate the path from, pass null to get the scene path</param>
		/// <returns> The full path for the transform</returns>
		public static string GetScenePathForObject(this Transform target, Transform startingPoint = null)
        {
            //Init
            Transform current = target;
            // Holds only ancestor names. The target's own name is appended after the loop.
            List<string> path = new List<string>();

            //Traverse up the hierarchy until the startingPoint(Defaults to root of the Hierarchy)
            //Add each one in the heirarcy to a list
            while (current.parent != startingPoint)
            {
                // startingPoint must be null or an ancestor of the target. Otherwise the walk goes
                // past the root and reads the name of a null parent.
                current = current.parent;
                path.Add(current.name);
            }

            string result = string.Empty;

            //Reverse the list to get the right order and concat them with "/" as a seperator
            path.Reverse();
            foreach (string item in path)
            {
                // Target C under A/B gives "A/B/C". With startingPoint A it gives "B/C", because
                // the starting point's own name is excluded.
                result += item + "/";
            }

            //Add the result to the target's name to get the final result
            result += target.name;

            //Return the result
            return result;
        }
    }
}
