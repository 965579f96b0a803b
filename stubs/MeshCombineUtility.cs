// Stand-in for the engine maker's standard asset MeshCombineUtility (used by CombineChildren): joins meshes into one. Plain, headless.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility {
	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// One mesh holding every instance's vertices (moved by its transform), normals, uvs and the triangles of its
	// chosen submesh; strips are not made here, so generateStrips changes nothing.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach(MeshInstance ci in combines) {
			Mesh m = ci.mesh;
			if(m == null)
				continue;
			int offset = vertices.Count;
			foreach(Vector3 v in m.vertices)
				vertices.Add(ci.transform.MultiplyPoint(v));
			for(int i = 0; i < m.vertices.Length; i++)
				normals.Add(i < m.normals.Length ? ci.transform.MultiplyVector(m.normals[i]).normalized : Vector3.zero);
			for(int i = 0; i < m.vertices.Length; i++)
				uv.Add(i < m.uv.Length ? m.uv[i] : new Vector2(0, 0));
			if(ci.subMeshIndex >= 0 && ci.subMeshIndex < m.triangles.Count)
				foreach(int t in m.triangles[ci.subMeshIndex])
					triangles.Add(t + offset);
		}
		Mesh combined = new Mesh();
		combined.name = "Combined Mesh";
		combined.vertices = vertices.ToArray();
		combined.normals = normals.ToArray();
		combined.uv = uv.ToArray();
		combined.triangles = new List<int[]> { triangles.ToArray() };
		return combined;
	}
}
