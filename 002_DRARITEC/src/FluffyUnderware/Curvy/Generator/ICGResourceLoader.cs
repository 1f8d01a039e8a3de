using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
	/// <summary>
	/// Interface for dynamic creation of CGAtoms.
	/// </summary>
	public interface ICGResourceLoader
	{
		/// <summary>
		/// Called to instantiate a new CGAtom.
		/// </summary>
		/// <param name="module">The requesting Generator Module</param>
		/// <param name="context">Context information</param>
		/// <returns>An instance of CGAtom</returns>
		/// <seealso cref="CGResourcePoolAsset"/>
		Component Create(CGModule module,string context);
		/// <summary>
		/// Called to free resources. 
		/// </summary>
		/// <param name="module">The requesting Generator Module</param>
		/// <param name="obj">The object to destroy. You may receive 'null'</param>
		/// <param name="context">Context information</param>
		/// <param name="kill">'true' if resourse truly is to be destroyed, 'false' if resource might be reused</param>
		void Destroy(CGModule module,Component obj, string context, bool kill);
	}
}
