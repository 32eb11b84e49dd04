// Stand-in for Unity's standard-assets MeshCombineUtility: merges meshes under their matrices.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>One mesh: each instance's vertices moved by its matrix, its triangles offset to them. No strips are made.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance instance in combines)
		{
			if (instance.mesh == null) continue;
			int offset = vertices.Count;
			foreach (Vector3 v in instance.mesh.vertices) vertices.Add(instance.transform.MultiplyPoint3x4(v));
			foreach (int i in instance.mesh.triangles) triangles.Add(i + offset);
		}
		return new Mesh { name = "Combined Mesh", vertices = vertices.ToArray(), triangles = triangles.ToArray() };
	}
}
