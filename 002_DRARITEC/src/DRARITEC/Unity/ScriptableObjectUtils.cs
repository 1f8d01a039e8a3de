namespace DRARITEC.Unity {
    using UnityEngine;

    public static class ScriptableObjectUtils {
        public static T LoadFromAsset<T>(string assetPath) where T : ScriptableObject {
#if UNITY_EDITOR
            return UnityEditor.AssetDatabase.LoadAssetAtPath(assetPath, typeof(T)) as T;
#else
      return null;
#endif
        }

        public static T LoadFromResource<T>(string resourcePath) where T : ScriptableObject {
            var asset = Resources.Load<T>(resourcePath);
            asset.hideFlags = HideFlags.HideAndDontSave;
            return asset;
        }
    }

    internal class SharedMaterialDetacher : MonoBehaviour {
        [SerializeField, HideInInspector]
        private Material _materialCopy;

        public void Awake() {
            Renderer renderer = null;

            renderer = this.GetComponent<Renderer>();

            if (renderer == null) {
                return;
            }

            this._materialCopy    = new Material(renderer.material);
            renderer.material = this._materialCopy;
        }

        public void OnDestroy() {
            if (this._materialCopy != null) {
                DestroyImmediate(this._materialCopy);
            }
        }
    }
}
