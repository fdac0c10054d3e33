/*
 * Shows a finger marker in the UI camera's space at a clicked point and fades it in and out.
 * SetClickedPoint raycasts the click through the main camera, turns the hit room or touchable
 * object position into UI-camera world space, places the marker there and sets showClickStep to 1.
 * Update then calls ShowClickedPoint each frame: step 1 raises alpha and moves the marker down,
 * step 3 lowers alpha and moves it up, and both end by setting the step back to 0. Update runs
 * this only while gc reports all rooms in place and not paused, and hides the marker when there is
 * no stage or main character. SetFloatingPosition switches to a floating mode that skips those
 * checks and pins the marker above a given world point.
 */
using UnityEngine;
using DG.Tweening;

namespace GLOBAL
{
	public class ClickedPoint : MonoBehaviour
	{
		# region Variables

		/// <summary>
		/// Set true by Update once the marker is visible and the main character is not moving;
		/// while true, Update forces step 3, so the marker fades out. It is cleared when the
		/// fade-out reaches zero alpha.
		/// </summary>
		private bool fingerEnabled = true;

		Transform myTrans;
		Renderer fingerRender;
		/// <summary>
		/// 0 is idle, 1 is fading in and 3 is fading out; ShowClickedPoint acts on no other value.
		/// </summary>
		int showClickStep = 0;
		Camera uiCamera;
		GameContext gc;
		#endregion

		#region External Variables
		public Vector3 appearScale;
		public float appearTime;
		public Ease appearEaseType;
		#endregion

		// Floating instance
		bool bIsFloatingInstance = false;

		#region MonoBehavior Funcs
		void Awake ()
		{
			myTrans = transform;
			fingerRender = myTrans.GetComponentInChildren<Renderer>();
			// Needs a GameObject named UI with a Camera among its children; every marker position
			// in this class is computed in that camera's world space.
			uiCamera = GameObject.Find("UI").GetComponentInChildren<Camera>();
			gc = GameContext.GetInstance;
		}

		void Update ()
		{
			if (bIsFloatingInstance)
			{
				UpdateFloating();
				return;
			}
			if (gc.stage == null || gc.stage.mainCharacter == null)
			{
				fingerRender.enabled = false;
				return;
			}
			if (gc.isAllRoomInPlace && !gc.IsPause)
			{
				if (fingerRender.enabled)
				{
					Character mainCharacter = gc.stage.mainCharacter;
					if (mainCharacter != null && mainCharacter.State != CharacterState.Move)
					{
						fingerEnabled = true;
					}
				}
				if (fingerEnabled)
				{
					// With fingerEnabled set, step 3 is run here and then again by the check below
					// while it has not finished, so the fade-out advances twice in such a frame.
					showClickStep = 3;
					ShowClickedPoint();
				}
				if (showClickStep >= 1)
				{
					ShowClickedPoint();
				}
			}
		}
		#endregion

		public void SetClickedPoint(Vector2 mousePos)
		{
			
			// Kills any running DOTween on the transform, so a quick second click restarts the
			// scale-in from appearScale.
			transform.DOKill();
			Vector3 toPos = Vector3.zero;
			Ray ray_screenToWorld = Camera.main.ScreenPointToRay(mousePos);
			RaycastHit hit;
			// The raycast uses Camera.main but the marker position comes from uiCamera; z is then
			// forced to 10, the depth every placement in this class uses.
			toPos = uiCamera.ScreenToWorldPoint(mousePos);
			toPos.z = 10f;
			transform.localScale = appearScale;
			transform.DOScale(1f, appearTime).SetEase(appearEaseType);
			
			
			// If the ray hits nothing, the marker still appears at the raw click point. If it hits
			// something that is not a Room, the marker is not moved and fades out through step 3.
			if (Physics.Raycast(ray_screenToWorld, out hit))
			{
				Room objRoom = hit.transform.gameObject.GetComponent<Room>();
				if (objRoom != null)
				{
					// Alpha is set to 1 so that step 1 in ShowClickedPoint sees exactly 1, resets
					// it to 0 and fades in from transparent. On a miss alpha is not touched, and
					// the fade-in continues from the current value.
					Color color = fingerRender.material.GetColor("_TintColor");
					color.a = 1f;
					fingerRender.material.SetColor("_TintColor", color);
					Vector3 vRoompos_onScreen = Camera.main.WorldToScreenPoint(objRoom.transform.position);
					Vector3 vRoompos_toWorld = uiCamera.ScreenToWorldPoint(vRoompos_onScreen);
					// The marker's height snaps to the room's position (main camera to screen to
					// UI world) while keeping the clicked x.
					toPos.y = vRoompos_toWorld.y;
					// This second raycast reaches only 200 units and only the touchObject layer,
					// and lets a touchable object override both x and y. Each listed type has its
					// own upward offset: for example, a Closet at UI y 40 puts the marker at y 55.
					// Other types keep the room-based position.
					if (Physics.Raycast(ray_screenToWorld, out hit, 200f, 1 << LayerMask.NameToLayer("touchObject")))
					{
						RoomObject objRoomObject = hit.transform.gameObject.GetComponent<RoomObject>();
						if (objRoomObject != null)
						{
							Vector3 vObjPos_onScreen = Camera.main.WorldToScreenPoint(objRoomObject.transform.position);
							Vector3 vObjPos_toWorld = uiCamera.ScreenToWorldPoint(vObjPos_onScreen);
							switch (objRoomObject.GetObjectType())
							{
								case RoomObject.ObjectType.Bomb:
									toPos.x = vObjPos_toWorld.x;
									toPos.y = vObjPos_toWorld.y + 5f; 
									break;
								case RoomObject.ObjectType.Closet:
									toPos.x = vObjPos_toWorld.x;
									toPos.y = vObjPos_toWorld.y + 15f;
									break;
								case RoomObject.ObjectType.Phone:
									toPos.x = vObjPos_toWorld.x;
									toPos.y = vObjPos_toWorld.y + 10f;
									break;
								case RoomObject.ObjectType.Magnetic:
									toPos.x = vObjPos_toWorld.x;
									toPos.y = vObjPos_toWorld.y + 10f;
									break;
								case RoomObject.ObjectType.VentilatorSwitch:
									toPos.x = vObjPos_toWorld.x;
									toPos.y = vObjPos_toWorld.y + 23f;
									break;
							}
						}
					}
				}
				else
				{
					showClickStep = 3;
					return;
				}
			}
			myTrans.position = toPos;
			myTrans.rotation = Quaternion.identity;
			fingerRender.enabled = true;
			showClickStep = 1;
		}

		void Temp()
        {
			showClickStep = 3;
		}

		/// <summary>
		/// Advances the marker one frame. Alpha changes by 3 per second, so a full fade takes about
		/// a third of a second at any frame rate, and the marker drifts 0.2 units per frame.
		/// Example at 60 fps: alpha rises 0.05 per frame and reaches 1 after 20 frames, by which
		/// time the marker has moved down 4 units.
		/// </summary>
		private void ShowClickedPoint()
		{
			if (showClickStep == 1)
			{
				Renderer renderer = fingerRender;
				Color renderColor = renderer.material.GetColor("_TintColor");
				Animation anim = fingerRender.GetComponentInChildren<Animation>();
				if (renderColor.a == 1f)
				{
					renderColor.a = 0f;
				}
				anim.Play("point_idle_ani");
				renderColor.a += Time.deltaTime * 3f;
				// Clamping to exactly 1 is what lets the equality test below end the fade-in.
				renderColor.a = ((renderColor.a >= 1f) ? 1f : renderColor.a);
				renderer.material.SetColor("_TintColor", renderColor);
				myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y - 0.2f, 10f);
				if (renderColor.a == 1f)
				{
					anim.CrossFade("point_02_ani");
					showClickStep = 0;
					return;
				}
			}
			else if (showClickStep == 3)
			{
				Renderer renderer2 = fingerRender;
				Color renderColor2 = renderer2.material.GetColor("_TintColor");
				Animation anim2 = fingerRender.GetComponentInChildren<Animation>();
				// If the idle clip is not already playing, its stored speed is negated and it
				// starts from its end, so it runs in reverse.
				if (!anim2.IsPlaying("point_idle_ani"))
				{
					anim2["point_idle_ani"].time = anim2["point_idle_ani"].length;
					anim2["point_idle_ani"].speed = -anim2["point_idle_ani"].speed;
					anim2.CrossFade("point_idle_ani");
				}
				renderColor2.a -= Time.deltaTime * 3f;
				renderColor2.a = ((renderColor2.a > 0f) ? renderColor2.a : 0f);
				renderer2.material.SetColor("_TintColor", renderColor2);
				myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y + 0.2f, 10f);
				if (renderColor2.a == 0f)
				{
					// At zero alpha the marker is hidden, set back to idle and parked at the
					// origin of the UI space.
					fingerRender.enabled = false;
					showClickStep = 0;
					fingerEnabled = false;
					myTrans.position = new Vector3(0f, 0f, 10f);
				}
			}
		}

		#region Floating Instance
		/// <summary>
		/// In floating mode Update skips the stage, room and pause checks and only advances the
		/// current step.
		/// </summary>
		private void UpdateFloating()
		{
			ShowClickedPoint();
		}

		private void ShowClickedPointFloating()
		{
			if (showClickStep == 1)
			{
				Renderer renderer = fingerRender;
				Color renderColor = renderer.material.GetColor("_TintColor");
				Animation anim = fingerRender.GetComponentInChildren<Animation>();
				if (renderColor.a == 1f)
				{
					renderColor.a = 0f;
				}
				anim.Play("point_idle_ani");
				renderColor.a += Time.deltaTime * 3f;
				renderColor.a = ((renderColor.a >= 1f) ? 1f : renderColor.a);
				renderer.material.SetColor("_TintColor", renderColor);
				if (renderColor.a == 1f)
				{
					anim.CrossFade("point_02_ani");
					showClickStep = 0;
					return;
				}
			}
			else if (showClickStep == 3)
			{
				Renderer renderer2 = fingerRender;
				Color renderColor2 = renderer2.material.GetColor("_TintColor");
				Animation anim2 = fingerRender.GetComponentInChildren<Animation>();
				if (!anim2.IsPlaying("point_idle_ani"))
				{
					anim2["point_idle_ani"].time = anim2["point_idle_ani"].length;
					anim2["point_idle_ani"].speed = -anim2["point_idle_ani"].speed;
					anim2.CrossFade("point_idle_ani");
				}
				renderColor2.a -= Time.deltaTime * 3f;
				renderColor2.a = ((renderColor2.a > 0f) ? renderColor2.a : 0f);
				renderer2.material.SetColor("_TintColor", renderColor2);
				if (renderColor2.a == 0f)
				{
					fingerRender.enabled = false;
					showClickStep = 0;
					fingerEnabled = false;
					myTrans.position = new Vector3(0f, 0f, 10f);
				}
			}
		}

		/// <summary>
		/// With bIsShow true, this places the marker 12 UI units above the given world point, fully
		/// opaque and playing the idle clip, and leaves showClickStep as it is. With false, it only
		/// leaves floating mode so Update goes back to its normal checks; the marker is not hidden
		/// here.
		/// </summary>
		public void SetFloatingPosition(Vector3 vPosition, bool bIsShow)
		{
			bIsFloatingInstance = bIsShow;
			if (bIsFloatingInstance)
			{
				Vector3 v3ScreenPosition = Camera.main.WorldToScreenPoint(vPosition);
				Vector3 v3WorldPosition = uiCamera.ScreenToWorldPoint(v3ScreenPosition);
				Vector3 v3ShowOffset = new Vector3(0f, 12f, 0f);
				myTrans.position = v3WorldPosition + v3ShowOffset;
				fingerRender.enabled = true;
				// Set color
				{
					Color color = fingerRender.material.GetColor("_TintColor");
					color.a = 1f;
					fingerRender.material.SetColor("_TintColor", color);
				}
				// Set animation
				Animation anim = fingerRender.GetComponentInChildren<Animation>();
				anim.Play("point_idle_ani");
			}
		}
		#endregion
	}
}
