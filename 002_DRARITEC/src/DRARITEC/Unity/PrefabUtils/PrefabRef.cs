/*
 * Stands in for a prefab and replaces its own GameObject with an instance of that prefab.
 * Instantiation happens in Awake, or earlier when a static Find helper resolves the placeholder,
 * and the _instantiated flag keeps it to a single run. The instance is created at the
 * placeholder's world position and rotation, reparented, renamed and given the placeholder's local
 * layout. Listeners are notified with SendMessage, and the placeholder is then destroyed
 * immediately. The static helpers look objects up by name or component and hand back the real
 * instance whenever they hit a placeholder.
 */
namespace DRARITEC.Unity.PrefabUtils {
  using System;
  using System.Linq;
  using UnityEngine;
  using DRARITEC.Unity.Extensions;

  public class PrefabRef : MonoBehaviour {
    public GameObject prefab;
    public bool       dontChangeParent;
    public bool       usePrefabPosition;

    private bool _instantiated;


    public static GameObject Find(string name) {
      GameObject go = GameObject.Find(name);
      if (go == null) return null;

      // A found placeholder is replaced, and the new instance is returned in its place.
      if (go.GetComponent<PrefabRef>() != null)
        return go.GetComponent<PrefabRef>().Instantiate();

      return go;
    }


    public static GameObject FindChild(GameObject root, string name) {
      Transform t = root.transform.Find(name);
      if (t == null) return null;

      if (t.gameObject.GetComponent<PrefabRef>() != null)
        return t.gameObject.GetComponent<PrefabRef>().Instantiate();

      return t.gameObject;
    }

    /// <summary>
    /// An object that already has T is preferred. Otherwise the first PrefabRef whose prefab has T
    /// is instantiated; this destroys the whole placeholder object, including any other PrefabRefs
    /// on it.
    /// </summary>
    public static T FindComponentInChildren<T>(GameObject root) where T : Component {
      var goWithComponent = GameObjectUtils.FindObjects(root, o=>o.HasComponent<T>()).FirstOrDefault();
      if (goWithComponent != null)
        return goWithComponent.GetComponent<T>();

      var go = GameObjectUtils.FindObjects(root, o => o.GetComponents<PrefabRef>().Any(x => x.prefab != null && x.prefab.HasComponent<T>())).FirstOrDefault();
      if (go != null)
        return go.GetComponents<PrefabRef>().FirstOrDefault(x => x.prefab.HasComponent<T>()).Instantiate().GetComponent<T>();

      return null;
    }


    void Awake() {
      if (!this._instantiated)
        this.Instantiate();
    }


    GameObject Instantiate() {
      // The flag is set before creation, so a failed attempt still counts as done.
      this._instantiated = true;

      GameObject instance = null;
      try {
        instance = this.CreateInstance();

        if (this.SetupInstance(instance)) {
          // The message goes to the placeholder's own components before they are destroyed, with
          // the instance as its argument; a missing receiver is not an error.
          gameObject.SendMessage("OnInstantiate", instance, SendMessageOptions.DontRequireReceiver);
          Debug.Log("<color=#FF9090>Prefab '" + name + "' instantiated</color>");
        }
      } catch (Exception e) {
        Debug.LogError(e.Message + " : " + gameObject.name);
      }

      // After this call the placeholder, and so this component, is destroyed; callers can use only
      // the returned instance.
      DestroyImmediate(gameObject);

      return instance;
    }


    /// <summary>
    /// A subclass can override this; a null result makes SetupInstance return false, so no message
    /// is sent.
    /// </summary>
    protected virtual GameObject CreateInstance() {
      var instance = Instantiate(this.prefab, transform.position, transform.rotation) as GameObject;
      if (instance == null) {
        Debug.LogError(gameObject.GetPath() + " : can't create instance!");
      }

      return instance;
    }


    bool SetupInstance(GameObject go) {
      if (go != null) {
        if (!this.dontChangeParent)
          go.transform.Reparent(this.transform.parent);

        // The placeholder's name is copied so that lookups by name find the instance.
        go.name = this.gameObject.name;

        if (!this.usePrefabPosition) {
          // When both objects are UI objects, the full anchor and offset layout is copied;
          // otherwise only the local position is copied.
          if (this.transform is RectTransform && go.transform is RectTransform) {
            CopyRectTransformValues((RectTransform)this.transform, (RectTransform)go.transform);
          }
          else {
            go.transform.localPosition = this.transform.localPosition;
          }

          go.transform.localRotation = this.transform.localRotation;
        }

        // Scale is always reset to one, whatever the scale of the placeholder or the prefab.
        go.transform.localScale = Vector3.one;

        return true;
      }

      return false;
    }

    private static void CopyRectTransformValues(RectTransform source, RectTransform destination) {
      destination.pivot = source.pivot;
      destination.anchorMax = source.anchorMax;
      destination.anchorMin = source.anchorMin;
      destination.offsetMax = source.offsetMax;
      destination.offsetMin = source.offsetMin;
      destination.anchoredPosition = source.anchoredPosition;
      destination.anchoredPosition3D = source.anchoredPosition3D;
    }
  }
}
