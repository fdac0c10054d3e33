using UnityEngine;

/// <summary>
/// A single BlendShape that can be attached to the major BlendShape Controller
/// </summary>
[ExecuteInEditMode]
public class BlendShapeTarget : MonoBehaviour {

	/// <summary> The mesh that explains how the targer mesh is supposed to look like </summary>
	public Mesh mesh;
	/// <summary> An array that shows the vertex shift distance between the current mesh and the origin mesh</summary>
	public Vector3[] deltaVertex;
	/// <summary> A value that shows how the transform weight the BlendShape behaves in the attenuation process </summary>
	public float weight;
	/// <summary> Used to check if the update function of the controlling mesh should be performed</summary>
	private float lastWeight;
	/// <summary> The controller who this BlendShape is attached to</summary>
	public BlendShapeControl control;




	/// <summary>
	/// Checks if the last weight and the current weight are the same.
	/// </summary>
	public bool Updated() {
		// The comparison is exact, so any change in weight counts.
		if(lastWeight == weight) {
			return false;
		}

		// After recording, later calls return false until the weight changes again.
		lastWeight = weight;
		return true;
	}


	/// <summary>
	/// Builds a deltaVertex array that corresponds the vertex positions of the target mesh with the vertex positions of the origin mesh
	/// </summary>
	public void StoreDelta(Mesh origin) {

		//Check for malfunctions on build and issue a warning if the vertex count doesnt match 
		if(origin == null) {
			Debug.Log("no origin mesh");
			return;
		}
		if(mesh == null) {
			Debug.Log("no mesh in target " + name);
			return;
		}
		// The array is allocated before the count check. A target whose vertex count differs keeps
		// all-zero deltas and has no effect.
		deltaVertex = new Vector3[origin.vertexCount];
		if(origin.vertexCount != mesh.vertexCount) {
			Debug.Log("vertex Count mesh " + name + "|" + mesh.vertexCount + " != " + origin.vertexCount + " |of origin Mesh");
			return;
		}

		//After the check above store the differences between the origin mesh and the targeted mesh
		for (int i = 0; i < deltaVertex.Length; i++) {
			// Example: a target vertex at (1,3,0) over an origin vertex at (1,1,0) stores the
			// delta (0,2,0).
			deltaVertex[i] = mesh.vertices[i] - origin.vertices[i];
		}

		//set the last weightvalue to a default state
		lastWeight = 0;
	}

	/// <summary>
	/// On being destroyed remove the BlendShape connection from the master BlendShape Controller
	/// </summary>
	void OnDestroy() {
		if(control != null && control.blendShapes != null) {
			// Removing itself keeps the control's update loop from reading a destroyed target.
			control.blendShapes.Remove(this);
			control.blendShapes.TrimExcess();
		}
	}
}
