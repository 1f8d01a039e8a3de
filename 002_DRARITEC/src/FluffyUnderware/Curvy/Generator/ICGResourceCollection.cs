using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
	/// <summary>
	/// Interface for obtaining a collection of CGResourcePool Prefabs.
	/// </summary>
	/// <remarks>In most cases you want to implement this Interface along with ICGResourceLoader</remarks>
	public interface ICGResourceCollection
	{
		/// <summary>
		/// Items are exposed as Components, with Count alongside.
		/// </summary>
		int Count { get; }
		Component[] ItemsArray { get; }
	}
}
