// Stand-in for the engine maker's standard asset MeshCombineUtility (used by CombineChildren): joins meshes into one. Plain, headless.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility {
	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// One mesh holding every instance's vertices (moved by its transform) and the triangles of its chosen submesh;
	// strips are not made here, so generateStrips changes nothing.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach(MeshInstance ci in combines) {
			Mesh m = ci.mesh;
			if(m == null)
				continue;
			int offset = vertices.Count;
			foreach(Vector3 v in m.vertices)
				vertices.Add(ci.transform.MultiplyPoint(v));
			if(ci.subMeshIndex >= 0 && ci.subMeshIndex < m.triangles.Count)
				foreach(int t in m.triangles[ci.subMeshIndex])
					triangles.Add(t + offset);
		}
		Mesh combined = new Mesh();
		combined.name = "Combined Mesh";
		combined.vertices = vertices.ToArray();
		combined.triangles = new List<int[]> { triangles.ToArray() };
		return combined;
	}
}
