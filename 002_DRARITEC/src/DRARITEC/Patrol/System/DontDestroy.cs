/*
 * Keeps its GameObject alive across scene loads, set in Awake.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Patrol.System
{
	public class DontDestroy : MonoBehaviour
	{
	    private void Awake()
	    {
	        DontDestroyOnLoad(gameObject);
	    }
	}
}
