/*
 * Builds mesh and materials from a list of submesh instructions between startSubmesh and
 * endSubmesh, with generation options held as properties.
 */
namespace Spine.Unity.MeshGeneration {
	public interface ISubmeshSetMeshGenerator {
		MeshAndMaterials GenerateMesh (ExposedList<SubmeshInstruction> instructions, int startSubmesh, int endSubmesh);
		float ZSpacing { get; set; }
		bool PremultiplyVertexColors { get; set; }
		bool AddNormals { get; set; }
		bool AddTangents { get; set; }
	}
}
