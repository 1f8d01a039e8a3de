/*
 * Generation runs in two steps, because the SubmeshedMeshInstruction that GenerateInstruction
 * returns is the type GenerateMesh takes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Spine.Unity.MeshGeneration {
	public interface ISubmeshedMeshGenerator {
		SubmeshedMeshInstruction GenerateInstruction (Skeleton skeleton);
		MeshAndMaterials GenerateMesh (SubmeshedMeshInstruction wholeMeshInstruction);
		/// <summary>
		/// The property has only a getter, but the List it returns can still be edited in place.
		/// </summary>
		List<Slot> Separators { get; }
		float ZSpacing { get; set; }
		bool AddNormals { get; set; }
		bool AddTangents { get; set; }
	}
}
