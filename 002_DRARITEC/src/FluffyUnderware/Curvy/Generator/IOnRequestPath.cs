namespace FluffyUnderware.Curvy.Generator
{

	/// <summary>
	/// Iterface for a module providing a PathData
	/// </summary>
	public interface IOnRequestPath : IOnRequestProcessing
	{
		float PathLength { get; }	// A PathData, Spline or Group or PathData does not need those
		bool PathIsClosed { get; }


	}
}
