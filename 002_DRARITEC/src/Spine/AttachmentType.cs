/*
 * Spine attachment kinds, numbered from Region 0 to Path 4.
 */
namespace Spine
{
	public enum AttachmentType
	{
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
