/*
 * Loads a prefab from Resources by finding a configured path that contains a given name.
 */
namespace DRARITEC.Unity.PrefabUtils {
  using System.Collections.Generic;
  using Generic;
  using UnityEngine;
  using System.Linq;
  
  public class ResourcesPrefabLocator : MonoBehaviour {
    [SerializeField]
    protected List<string> _prefabPaths = new List<string>();

    public List<string> PrefabPaths { get { return this._prefabPaths; } }

    public GameObject GetPrefab(string prefabName) {
      // This is a substring match, so "Enemy" also matches "Prefabs/BigEnemy". The first path in
      // list order wins, and a path that exists in the list but not in Resources still yields
      // null.
      if (!this._prefabPaths.Any(p => p.Contains(prefabName))) {
        Debug.LogError(string.Format("Couldn't find prefab with name \"{0}\"! Check ResourcesPrefabLocator config!", prefabName));
        
        return null;
      }

      string fullPath  = this._prefabPaths.FirstOrDefault(p => p.Contains(prefabName));
      GameObject prefab = Resources.Load<GameObject>(fullPath);
      return prefab;
    }
  }
}
