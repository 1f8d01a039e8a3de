/*
 * Spine attachment factory for a skin: region and mesh attachments take a name and a path, while
 * bounding box and path attachments take only a name.
 */
using System;
using System.IO.Compression;

namespace Spine
{
	public interface AttachmentLoader
	{
		RegionAttachment NewRegionAttachment(Skin skin, String name, String path);
		MeshAttachment NewMeshAttachment(Skin skin, String name, String path);
		BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, String name);
		PathAttachment NewPathAttachment(Skin skin, String name);
	}
}
