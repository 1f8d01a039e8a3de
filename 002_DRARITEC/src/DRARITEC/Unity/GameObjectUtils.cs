/*
 * Helpers that clone prefabs under an optional parent and search loaded GameObjects, either across
 * everything Unity has loaded or down one object's hierarchy. The search methods are C# iterators,
 * so their argument checks and lookups run only once enumeration starts. FindComponentsInScene
 * builds on FindObjectsInScene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DRARITEC.Unity.Extensions;
using Object =  UnityEngine.Object;
using System.Linq;

namespace DRARITEC.Unity
{
    public static class GameObjectUtils
    {
        public static GameObject InstantiatePrefab(GameObject prefab, Transform parent)
        {
            var go = Object.Instantiate(prefab);
            // With a null parent the clone stays at the scene root.
            if (parent != null)
            {
                go.transform.Reparent(parent);
            }

            return go;
        }
        public static GameObject InstantiatePrefab(GameObject prefab)
        {
            var go = Object.Instantiate(prefab);

            return go;
        }

        public static T InstantiatePrefabAndGetComponent<T>(GameObject prefab, Transform parent = null) where T : Component
        {
            var go = InstantiatePrefab(prefab, parent);
            var component = go.GetComponent<T>();
            // When the component is missing, the clone is not destroyed: it stays in the scene
            // while the caller gets null.
            if (component != null)
            {
                return component;
            }
            Debug.LogError(string.Format("Couldn't find any components of type \"{0}\" on \"{1}\"!", typeof(T), prefab.name));
            return null;
        }

        public static IEnumerable<T> FindComponentsInScene<T>()
        {
            return FindComponentsInScene(typeof(T)).Cast<T>();
        }

        public static IEnumerable<Component> FindComponentsInScene(Type t)
        {
            // GetComponents runs twice for each matching object: once in the filter and once to
            // yield the results.
            foreach (var go in FindObjectsInScene(x => x.GetComponents(t).Length > 0))
            {
                foreach (var comp in go.GetComponents(t))
                {
                    yield return comp;
                }
            }
        }

        public static IEnumerable<GameObject> FindObjectsInScene(Func<GameObject, bool> predicate)
        {
            // Because this is an iterator, the exception is thrown on the first MoveNext, not at
            // the call.
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
                
            // FindObjectsOfTypeAll also returns inactive objects, so these are searched too. Only
            // objects with no hide flags are passed to the predicate.
            foreach (var gameObject in Resources.FindObjectsOfTypeAll<GameObject>())
            {
                if (gameObject.hideFlags == HideFlags.None && predicate(gameObject))
                {
                    yield return gameObject;
                }
            }
        }
        
        public static IEnumerable<GameObject> FindObjects(GameObject root, Func<GameObject, bool> predicate)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
                
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Depth-first, pre-order: each child is tested before its own descendants, and root
            // itself is never tested or returned.
            foreach (Transform t in root.transform)
            {
                var child = t.gameObject;
                if (predicate(child))
                {
                    yield return child;
                }

                // The recursive call passes the same predicate, so every nested iterator repeats
                // the null checks, which always pass here.
                foreach (var subChild in FindObjects(child, predicate))
                {
                    yield return subChild;
                }
            }
        }
    }
}
