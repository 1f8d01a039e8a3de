namespace FluffyUnderware.Curvy.Generator
{
	/// <summary>
	/// Irresponsibly simple and flexible process method of Curvy Generator Modules
	/// </summary>
	public interface IOnRequestProcessing
	{
		/// <summary>
		/// Method to be called for processing module functionality<br/>
		/// This method will only be called if the requesting Slot supports it
		/// </summary>
		/// <param name="requestedBy">Slot that requests processing</param>
		/// <param name="requestedSlot">Slot that is requested</param>
		/// <returns>requested Data</returns>
		CGData[] OnSlotDataRequest(CGModuleInputSlot requestedBy, CGModuleOutputSlot requestedSlot, params CGDataRequestParameter[] requests);
	}
}
