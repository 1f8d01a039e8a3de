namespace FluffyUnderware.DevTools
{
	/// <summary>
	/// Interface for accessing DTSingletonMonoBehaviours
	/// </summary>
	public interface IDTSingleton
	{
		/// <summary>
		/// Called when two instances of the singleton exist
		/// </summary>
		/// <param name="newInstance">Instance added on reload</param>
		void MergeDoubleLoaded(IDTSingleton newInstance);
	}
}
