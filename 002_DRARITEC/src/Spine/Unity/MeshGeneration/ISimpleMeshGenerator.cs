/*
 * Builds a Mesh from a Skeleton, exposes LastGeneratedMesh, and holds its generation options as
 * properties.
 */
using UnityEngine;

namespace Spine.Unity.MeshGeneration {
	public interface ISimpleMeshGenerator {
		Mesh GenerateMesh (Skeleton skeleton);
		Mesh LastGeneratedMesh { get; }
		/// <summary>
		/// Scale is write-only and has no getter.
		/// </summary>
		float Scale { set; }
		float ZSpacing { get; set; }
		bool PremultiplyVertexColors { get; set; }
		bool AddNormals { get; set; }
		bool AddTangents { get; set; }
	}
}
