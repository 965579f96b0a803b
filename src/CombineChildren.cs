/*
 * Gathers every MeshFilter under this object at Start and groups its meshes by shared material. It
 * hides the source renderers and builds one combined mesh per material with MeshCombineUtility.
 * Each instance's matrix is expressed in this object's local space, so the results sit under it
 * without shifting. With a single material, the mesh goes on this object itself. With several,
 * each material gets its own child object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
	public bool generateTriangleStrips = true;
	
	void  Start ()
	{
		// Find all children and store their materials
		// which are unique.
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		
		// worldToLocal of this object times each child's localToWorld maps the child's vertices
		// into this object's local space.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Clamps to the last submesh when there are more materials than submeshes: 3
					// materials on a 2-submesh mesh gives Min(2, 1) = 1 for the third material.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					ArrayList combineList = (ArrayList)materialToMesh[materials[m]];
					if (combineList != null) {
						combineList.Add (instance);
					}
					else {
						combineList = new ArrayList ();
						combineList.Add (instance);
						materialToMesh.Add (materials[m], combineList);
					}
		
				}

				// Only renderers whose meshes were queued get hidden, so the originals and the
				// combined result are not both drawn.
				curRenderer.enabled = false;
			}
		}

		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

			// With one material key, this object's own MeshFilter and MeshRenderer are reused, or
			// added if absent, instead of creating a child.
			if (materialToMesh.Count == 1) {
				// We have no other meshes to combine with.
				// We'll keep the existing mesh on the gameobject.
				// Just combine ALL meshes.
				if (GetComponent(typeof(MeshFilter)) == null) {
					gameObject.AddComponent(typeof(MeshFilter));
				}
				if (!GetComponent("MeshRenderer")) {
					gameObject.AddComponent("MeshRenderer");
				}
				MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
				meshFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else {
				// We have other meshes to combine.
				// We'll create a new game object for them.
				// Name it combined.
			
				GameObject go = new GameObject("Combined mesh");
				// Identity local transform matches the space the instances were mapped into at the
				// top of Start.
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter;
				filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
		
	}
}
