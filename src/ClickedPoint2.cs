/*
 * Places and animates a finger marker in UI-camera space where the player clicks. Update sends a
 * left click to SetClickedPoint, which raycasts from the main camera, lines the marker up with the
 * clicked room or a touchable object, shows the renderer and sets showClickStep to 1. Each frame
 * ShowClickedPoint runs the active phase: step 1 fades the marker in while sliding it down, and
 * step 3 fades it out while sliding it up, then hides it. An instance marked by
 * SetFloatingPosition skips click handling and only runs these fade phases.
 */
using UnityEngine;

public class ClickedPoint2 : MonoBehaviour {

	private Transform myTrans;
	private Renderer fingerRender;
	private bool fingerEnabled;
	/// <summary>
	/// A click sets 1 and a forced fade-out sets 3; both phases return to 0 when they finish.
	/// </summary>
	private int showClickStep; // 0:idle, 1:show, 3:disappear
	private Camera uiCamera;
	private bool bIsFloatingInstance;

	void Awake() {
		myTrans = this.transform;
		fingerRender = myTrans.GetComponentInChildren<Renderer> ();
		// Requires an object named UI with a child camera. Marker positions are in that camera's
		// world space, while click rays use Camera.main.
		uiCamera = GameObject.Find ("UI").GetComponentInChildren<Camera> ();

	}

	// Update is called once per frame
	void Update () {
		if (bIsFloatingInstance) {
			UpdateFloating ();
			return;
		}
		GameContext gCtx = GameContext.GetInstance;
		if (gCtx.stage == null || gCtx.stage.mainCharacter == null) {
			return;
		}
		// Clicks and fades advance only when all rooms are in place and the game is not paused;
		// otherwise the marker stays in its current phase.
		if (gCtx.isAllRoomInPlace && !gCtx.IsPause) {
			if (Input.GetMouseButtonDown (0)) {
				SetClickedPoint (Input.mousePosition);
			}
			// While the marker is visible and the main character is not in the Move state,
			// fingerEnabled latches to true. From then on every frame forces step 3 until the
			// fade-out clears the flag.
			if (fingerRender.enabled) {
				Character main = gCtx.stage.mainCharacter;
				if (main != null && main.State != CharacterState.Move) {
					fingerEnabled = true;
				}
			}
			if (fingerEnabled) {
				showClickStep = 3;
				ShowClickedPoint ();
			}

			if (showClickStep >= 1) {
				ShowClickedPoint ();	
			}
			
		} 
	}
	
	/// <summary>
	/// With no ray hit, the marker sits under the cursor. A Room hit keeps the cursor x but takes
	/// the room's screen height. If the ray also meets a RoomObject on the touchObject layer, the
	/// marker is centered on that object. A hit on anything that is not a Room starts the fade-out
	/// and leaves the marker in place.
	/// </summary>
	void SetClickedPoint(Vector3 mousePos) {
		Vector3 tempPos = Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		
		// z is pinned to 10, the same depth the fade steps keep.
		tempPos = uiCamera.ScreenToWorldPoint(mousePos);
		tempPos.z = 10.0f;
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {
			Room room = hit.transform.gameObject.GetComponent<Room>();
			if(room != null) {
				
				// Projects the room to the screen and back through the UI camera, so y matches
				// where the room is drawn.
				Vector3 conPos = Camera.main.WorldToScreenPoint (room.transform.position);
				Vector3 uiPos = uiCamera.ScreenToWorldPoint (conPos);
				
				tempPos.y = uiPos.y;
				
				// The layer mask limits this second ray to colliders on the touchObject layer,
				// within 200 units.
				if(Physics.Raycast(ray, out hit, 200f, 1 << LayerMask.NameToLayer("touchObject"))) {
					
					RoomObject roomObject = hit.transform.gameObject.GetComponent<RoomObject>();
					if(roomObject != null) {
						
						Vector3 conObjPos = Camera.main.WorldToScreenPoint (roomObject.transform.position);
						Vector3 uiObjPos = uiCamera.ScreenToWorldPoint (conObjPos);
						
						// The offsets lift the marker above the object. For example, a Phone
						// projected at y 40 puts the marker at 55.5. Types not listed keep the
						// cursor x and the room y.
						switch(roomObject.GetObjectType()) {
						case RoomObject.ObjectType.Bomb:
							tempPos.x = uiObjPos.x;
							tempPos.y = uiObjPos.y + 21f;
							break;
						case RoomObject.ObjectType.Closet:
							tempPos.x = uiObjPos.x;
							tempPos.y = uiObjPos.y + 26f;
							break;
						case RoomObject.ObjectType.Phone:
							tempPos.x = uiObjPos.x;
							tempPos.y = uiObjPos.y + 15.5f;
							break;
						case RoomObject.ObjectType.Magnetic:
							tempPos.x = uiObjPos.x;
							tempPos.y = uiObjPos.y + 21f;
							break;
						case RoomObject.ObjectType.VentilatorSwitch:
							tempPos.x = uiObjPos.x;
							tempPos.y = uiObjPos.y + 26f;
							break;
						}
					} 
					
					
				}				
				
			} else {
				showClickStep = 3;
				return;
			}
			
		}
		
		myTrans.position = tempPos;
		myTrans.rotation = Quaternion.identity;
		
		fingerRender.enabled = true;
		showClickStep = 1;
		
	}
		
	/// <summary>
	/// Alpha moves by three times the frame time, so a full fade takes about a third of a second.
	/// At 60 fps that is about 0.05 per frame over 20 frames, and the marker shifts 0.2 per frame,
	/// about 4 units in all.
	/// </summary>
	void ShowClickedPoint() {
		if (showClickStep == 1) {
			
			Color tempColor = fingerRender.material.GetColor ("_TintColor");
			Animation tempAnim = fingerRender.GetComponentInChildren<Animation> ();
			// A fully opaque marker at step 1 means an earlier fade-in finished, so a new click
			// restarts from transparent.
			if (tempColor.a == 1f) {
				tempColor.a = 0f;
			}
			tempAnim.Play ("point_idle_ani");				
			
			
			tempColor.a += Time.deltaTime * 3f;
			tempColor.a = tempColor.a < 1f ? tempColor.a : 1f;
			fingerRender.material.SetColor ("_TintColor", tempColor);
			
			myTrans.position = new Vector3 (myTrans.position.x, myTrans.position.y - 0.2f, 10f);
			
			// The exact comparison holds because the previous lines clamp alpha to exactly 1.
			if (tempColor.a == 1f) {
				tempAnim.CrossFade ("point_02_ani");
				showClickStep = 0;	
			}
		} else if (showClickStep == 3) {
			
			Color tempColor = fingerRender.material.GetColor ("_TintColor");
			Animation tempAnim = fingerRender.GetComponentInChildren<Animation> ();
			
			// Plays the idle clip backward by starting it at its end and flipping the sign of its
			// speed.
			if (!tempAnim.IsPlaying ("point_idle_ani")) {
				tempAnim ["point_idle_ani"].time = tempAnim ["point_idle_ani"].length;
				tempAnim ["point_idle_ani"].speed = -tempAnim ["point_idle_ani"].speed;
				tempAnim.CrossFade ("point_idle_ani");
			}
			
			
			tempColor.a -= Time.deltaTime * 3f;
			tempColor.a = tempColor.a > 0f ? tempColor.a : 0f;
			fingerRender.material.SetColor ("_TintColor", tempColor);
			
			myTrans.position = new Vector3 (myTrans.position.x, myTrans.position.y + 0.2f, 10f);
			
			// At zero alpha the marker is hidden, the latch is cleared, and the marker is parked
			// at the origin at z 10.
			if (tempColor.a == 0f) {
				fingerRender.enabled = false;
				showClickStep = 0;
				fingerEnabled = false;
				myTrans.position = new Vector3 (0, 0, 10);
			}
		}
	}

	void UpdateFloating() {
		ShowClickedPoint ();
	}
	/// <summary>
	/// Runs the same phases as ShowClickedPoint but without the vertical slide.
	/// </summary>
	void ShowClickedPointFloating () {
		if (showClickStep == 1) {
			Color tempColor = fingerRender.material.GetColor ("_TintColor");
			Animation tempAnim = fingerRender.GetComponentInChildren<Animation> ();
			if (tempColor.a == 1f) {
				tempColor.a = 0f;
			}
			tempAnim.Play ("point_idle_ani");		
         
			tempColor.a += Time.deltaTime * 3f;
			tempColor.a = tempColor.a < 1f ? tempColor.a : 1f;
			fingerRender.material.SetColor ("_TintColor", tempColor);

			if (tempColor.a == 1f) {
				tempAnim.CrossFade ("point_02_ani");
				showClickStep = 0;	
			}
		} else if (showClickStep == 3) {
			Color tempColor = fingerRender.material.GetColor ("_TintColor");
			Animation tempAnim = fingerRender.GetComponentInChildren<Animation> ();

			if (!tempAnim.IsPlaying ("point_idle_ani")) {
				tempAnim ["point_idle_ani"].time = tempAnim ["point_idle_ani"].length;
				tempAnim ["point_idle_ani"].speed = -tempAnim ["point_idle_ani"].speed;
				tempAnim.CrossFade ("point_idle_ani");
			}


			tempColor.a -= Time.deltaTime * 3f;
			tempColor.a = tempColor.a > 0f ? tempColor.a : 0f;
			fingerRender.material.SetColor ("_TintColor", tempColor);

			if (tempColor.a == 0f) {
				fingerRender.enabled = false;
				showClickStep = 0;
				fingerEnabled = false;
				myTrans.position = new Vector3 (0, 0, 10);
			}
		}
	}

	// 부유 객체 생성시 함수
	public void SetFloatingPosition (Vector3 vPosition, bool bIsShow) {
		// Passing false only clears the flag; visibility and position stay as they are.
		bIsFloatingInstance = bIsShow;
		if (bIsFloatingInstance) {
			// Moves the world point into UI-camera space 12 units higher and shows the marker
			// fully opaque, without changing showClickStep.
			Vector3 conPos = Camera.main.WorldToScreenPoint (vPosition);
			Vector3 uiPos = uiCamera.ScreenToWorldPoint (conPos);
			Vector3 uiObjPos = new Vector3(0.0f, 12.0f, 0.0f);
			myTrans.position = uiPos + uiObjPos;
			fingerRender.enabled = true;

			Color tempColor = fingerRender.material.GetColor("_TintColor");
			tempColor.a = 1f;
			fingerRender.material.SetColor("_TintColor", tempColor);

			Animation animation = fingerRender.GetComponentInChildren<Animation>();
			animation.Play("point_idle_ani");	
		}
	}
}
