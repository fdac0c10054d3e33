using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An attachment that allows meshes to be morphed for the Unity game engine. Creates a blank copy of the original mesh and applies modified shapes by using changed deltaVertex-positions
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("BlendShapes/Add BlendShapes Control")]
public class BlendShapeControl : MonoBehaviour {

	/// <summary> Global on/off switch for the constant check of the registered BlendShape weights. ( -1 = off, else the rating in seconds ) </summary>
	public static float repeatRating = -1;

	/// <summary> An addressable list of all BlendShapeTargets registered to this object </summary>
	public List<BlendShapeTarget> blendShapes;
	/// <summary> A Link to the source mesh. Deltavertex positions are mapped to origin vertex position for changes in the deltaVertex array</summary>
	public Mesh originMesh;
	/// <summary> A Link to the mesh that will be used in calculations and the mesh that is rendered on screen </summary>
	public Mesh curentMesh;
	/// <summary> An array containing the vertices of the currenMesh used for calculations </summary>
	private Vector3[] vertices;
	/// <summary> An array containing the vertices of the originMesh used for resets and calculating vertex changes </summary>
	private Vector3[] originVertices;
	/// <summary> Setting for extremely low end devices like ipad 2 to ignore expensive BlendShape calculations</summary>
	private bool lowSpecOverRide = false;

	/// <summary> Componentgetter to access this components SkinnedMeshRenderer Attachment</summary>
	private SkinnedMeshRenderer sMesh {
		// Each access performs a fresh component lookup, and the result is null when the component
		// is absent.
		get { return GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer; }
	}
	/// <summary> Componentgetter to access this components MeshFilter Attachment</summary>
	private MeshFilter rMesh {
		get { return GetComponent(typeof(MeshFilter)) as MeshFilter; }
	}




	//setup

	/// <summary>
	/// Initializes this instance if not already in the editor. Initializes this instance if in the editor.
	/// </summary>
	void Start () {
		// originMesh must be assigned before Start runs.
		vertices = new Vector3[originMesh.vertices.Length];
		originVertices = new Vector3[originMesh.vertices.Length];

		originVertices = originMesh.vertices;

		// The editor and player paths currently both do a SmartRebuild.
		if(Application.isEditor) {
			EditorStart();
		} else {
			PlayerStart();
		}

		// A positive rating polls on a timer and a negative one polls every frame. Exactly 0 means
		// neither runs.
		if(repeatRating > 0f) {
			InvokeRepeating("UpdateBlendShape", 0f, repeatRating);
		}

	}

	/// <summary>
	/// Initialize all BlendShapeTargets attached to the mesh if in editor
	/// </summary>
	void EditorStart() {

		SmartRebuild();
	}

	/// <summary>
	/// Initialize all BlendShapeTargets attached to the mesh if not in editor
	/// </summary>
	void PlayerStart() {

		SmartRebuild();
	}

	/// <summary>
	/// Resets the mesh to the original state.
	/// </summary>
	[ContextMenu("Return Base Mesh")]
	public void Reset() {

		//Break if there is no container to modify
		if(originMesh == null) {
			return;
		}

		//return to normal SkinnedMesh state
		if(sMesh != null) {

			// Only the generated copy is destroyed, never originMesh itself.
			if(sMesh.sharedMesh != null && sMesh.sharedMesh != originMesh) {
                DestroyImmediate(sMesh.sharedMesh);
            }
            sMesh.sharedMesh = originMesh;

        }

		//return to normal MeshFilter state
		if(rMesh != null) {
			
			if(rMesh.sharedMesh != null && rMesh.sharedMesh != originMesh) {
                DestroyImmediate(rMesh.sharedMesh);
            }
            rMesh.sharedMesh = originMesh;
        }
	}

	/// <summary>
	/// Resets the weights of all Targets back too 0 = base state
	/// </summary>
	public void ResetAllWeights() {

		if(blendShapes != null) {
			foreach(BlendShapeTarget target in blendShapes.Where(target => target != null)) {
				
				if(target != null) {
					target.weight = 0;
				}
			}
		}
	}

	/// <summary>
	/// Destroys all referenced BlendShapeTargets and BlendShapeControl itself
	/// </summary>
	[ContextMenu("Smart Remove")]
	public void SmartRemove() {
		// The renderer is given originMesh back before the targets and this component are
		// destroyed.
		Reset();

		if(blendShapes != null) {
			for (int i = 0; i < blendShapes.Count; i++) {
				BlendShapeTarget target = blendShapes[i];

				if(target != null) {
					DestroyImmediate(target.gameObject);
				}
			}
		}

		// Destroying this component also triggers OnDestroy, which resets again.
		DestroyImmediate(this);
	}

	/// <summary>
	/// Saves the blank object form that is adjusted by the BlendShapeTargets
	/// </summary>
	[ContextMenu("Smart Rebuild")]
	public void SmartRebuild() {
		
		//Reset mesh before rebuilding
		Reset();

		//Rebuild all blendshapes and their deltaVertex positions with the mesh
		Rebuild();
	}

	/// <summary>
	/// Links back the SkinnedMesh or MeshFilter that holds the mesh and builds an empty mesh that will be created filled with the refernced newly generated BlendShapeTargets
	/// </summary>
	void Rebuild() {

		//Rebuild skinnedMesh
		if (sMesh != null) {

			// If the renderer is empty, it falls back to the stored originMesh.
			if(sMesh.sharedMesh == null && originMesh != null) {
				sMesh.sharedMesh = originMesh;
			}

			// originMesh becomes whatever the renderer holds. SmartRebuild resets first so this is
			// the source mesh and not an earlier copy.
			originMesh = sMesh.sharedMesh;

            // The renderer gets a copy, so vertex edits never touch originMesh.
            sMesh.sharedMesh = Instantiate(sMesh.sharedMesh);
			if(sMesh.sharedMesh != null) {
				sMesh.sharedMesh.name = "BS Collector Mesh";
				curentMesh = sMesh.sharedMesh;
			}
		
        //Rebuild primitive mesh
        } else if (rMesh != null) {
            

			//If there is no current mesh use the one given to BlendShapes
			if(rMesh.sharedMesh == null && originMesh != null) {
				rMesh.sharedMesh = originMesh;
			}

			originMesh = rMesh.sharedMesh;

			rMesh.sharedMesh = Instantiate(rMesh.sharedMesh);
            if (rMesh.sharedMesh != null) {
                rMesh.sharedMesh.name = "BS Collector Mesh";
                curentMesh = rMesh.sharedMesh;
			}

		} else {
			// With neither a SkinnedMeshRenderer nor a MeshFilter, the component removes its
			// targets and itself.
			SmartRemove();
		}


		//build deltaVertex arrays in all BlendShapes so their vertex positions can be mapped to the vertex positions of the origin mesh
		if(blendShapes != null) {
			// TrimExcess only shrinks the list's capacity. Its entries are unchanged.
			blendShapes.TrimExcess();
			foreach (BlendShapeTarget target in blendShapes) {
				// Each delta is measured against originMesh, so its length matches the vertex
				// arrays used in UpdateBlendShape.
				target.StoreDelta(originMesh);
			}
		}
	}

	/// <summary>
	/// Resets the mesh to the orginal one and destroys all referenced transforms
	/// </summary>
	void OnDestroy() {

		//Reset mesh back to orginal
		Reset();

		if(blendShapes != null) {
			for (int i = 0; i < blendShapes.Count; i++) {
				BlendShapeTarget target = blendShapes[i];
				
				if(target != null) {
					DestroyImmediate(target.gameObject);
				}
			}
		}
	}


	//updates
	void Update() {
		if(repeatRating < 0) {
			UpdateBlendShape();
		}
	}

	/// <summary>
	/// Calculates the sumed up vertex changes of all registered BlendShapeTargets and adds them to individual vertex positions 
	/// of the currentMesh that is then saved back.
	/// </summary>
	void UpdateBlendShape() {

		bool weightChanger = false;

		//check all targets for weight changes
		for (int i = 0; i < blendShapes.Count; i++) {
			// Updated() records the current weight, so every target must be polled. The loop
			// therefore must not stop at the first change.
			if(blendShapes[i].Updated()) {
				weightChanger = true;
			}
		}

		//break if there were no changes
		if(!weightChanger) {
			return;
		}

		//set vertexPosition array back to normal
		originVertices.CopyTo(vertices, 0);

		//apply changes to vertex array
		for (int i = 0; i < blendShapes.Count; i++) {

			//calculate vertex position changes of identified targetVertices of all blendshapes
			for (int j = 0; j < vertices.Length; j++) {
				//add summed up local mesh coordinates that were changed to the origin vertex
				vertices[j] += blendShapes[i].deltaVertex[j] * blendShapes[i].weight;
			}
		}

		//Apply vertex changes
		curentMesh.vertices = vertices;
	}

	/// <summary>
	/// Find an attached target by its transform name.
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="targetName">Target name.</param>
	public BlendShapeTarget FindTarget(string targetName) {
        BlendShapeTarget returnTarget = null;

		if(blendShapes != null) {
            // When names repeat, the last match is returned. If there is no match, null is
            // returned.
            foreach(BlendShapeTarget target in blendShapes.Where(target => target != null).Where(target => target.name == targetName)) {
                returnTarget = target;
            }
        }
        return returnTarget;
    }
}
