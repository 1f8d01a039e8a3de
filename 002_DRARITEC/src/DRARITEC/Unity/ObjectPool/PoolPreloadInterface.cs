/*
 * MonoBehaviour exposing its inspector-editable preload list through IPreloadDataSource, returning
 * that same list instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public class PoolPreloadInterface : MonoBehaviour, IPreloadDataSource
	{
		public List<PoolPreloadData> PreloadData;

		public IEnumerable<PoolPreloadData> PoolPreloadData {
			get { return PreloadData; }
		}
	}
}
