/*
 * Moves a Unity camera over a level: zoom is movement along z, clamped between -115 (farthest) and
 * -58 (closest), driven by a two-finger pinch in ZoomCamera or by the arrow keys in InOut_PC. The
 * z value picks one of three ZoomStates, which resizes the depth camera, sets panningMode and is
 * published to GameContext, and crossing -86.5 shows or hides the gear UI. PanningCamera, active
 * only while panningMode is set, lets one finger drag the view within the stage bounds and then
 * steps the camera toward the main character when it nears a screen edge; Panning_PC does the same
 * edge-following without dragging. The field edge carries the edge found in one call to the
 * translation done in a later call.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour {
    /// <summary>
    /// Resized through DepthCameraSizeChangeByZoom each time the zoom state changes.
    /// </summary>
    private DepthCamera depthCamera;
    /// <summary>
    /// The viewport edge the character last came near while it was busy or the room was moving;
    /// PanningEdge.Non means no catch-up step is pending.
    /// </summary>
    private PanningEdge edge;
    
    // for zoom
    private float nowDistance;
    /// <summary>
    /// Finger distances in screen pixels; oldDistance holds the previous frame's value, so each
    /// Moved frame zooms by the change since the last one.
    /// </summary>
    private float oldDistance;
    private Vector3 touchDeltaPosition = Vector3.zero;
    /// <summary>
    /// Previous and current drag positions in viewport units, 0 to 1 across the screen.
    /// </summary>
    private Vector3 touchOldPosition = Vector3.zero;
    private ZoomState zoomState = ZoomState.NoZoom;
  
    /// <summary>
    /// True in HalfZoom and FullZoom, false in NoZoom; PanningCamera does nothing while it is
    /// false.
    /// </summary>
    public bool panningMode = false;
    /// <summary>
    /// Set when a touch begins on the focused room's collider; while set, that touch slides the
    /// room instead of dragging the camera, and it is cleared when the touch ends.
    /// </summary>
    private bool roomSlide = false;
    

    /// <summary>
    /// Extra step added to follow moves, in the same units as the viewport coordinates they are
    /// added to.
    /// </summary>
    private float xMargin = 0.4f;
    private float yMargin = 0.4f;

    /// <summary>
    /// Scales a viewport drag into world movement: dragging across a tenth of the screen moves the
    /// camera 5 units.
    /// </summary>
    private float screenMoveSpeed = 50f;

    
    private InGameUI _gearUI;
    /// <summary>
    /// Looked up by name on first use and cached; GameObject.Find runs again on every access until
    /// the object is found.
    /// </summary>
    private InGameUI gearUI
    {
        get
        {
            if(_gearUI == null)
            {
                _gearUI = GameObject.Find("Gear").GetComponent<InGameUI>();
            }

            return _gearUI;
        }
    }
    
    private Talk_Bubble _talkBubble;
    /// <summary>
    /// Same lazy lookup, for the object named "talk_bubble".
    /// </summary>
    private Talk_Bubble talkBub
    {
        get
        {
            if (_talkBubble == null)
            {
                _talkBubble = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();
            }

            return _talkBubble;
        }
    }

    private InGameUIControl inGameUIControl;
    /// <summary>
    /// The transform that zooming moves along z.
    /// </summary>
    private Transform myTrans;

    /// <summary>
    /// True from the first moved frame of a one-finger camera drag until shortly after the finger
    /// lifts.
    /// </summary>
    public bool GetDragable()
    {
        return dragEnable;
    }
    
    /// <summary>
    /// (0, 0, -115) is the farthest zoom, the NoZoom position; iTween glides there over 2.5 seconds
    /// rather than jumping.
    /// </summary>
    public void ResetCameraPosition()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position",new Vector3(0f,0f,-115f),"time",2.5f));
    }

    /// <summary>
    /// Acts only on frames with exactly two touches; one finger or three leave the zoom untouched.
    /// </summary>
    void ZoomCamera()
    {
        if (Input.touchCount == 2)
        {
            Vector2 touch0 = Input.GetTouch(0).position;
            Vector2 touch1 = Input.GetTouch(1).position;

            // The baseline distance is set when either touch begins.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                nowDistance = Vector2.Distance(touch0, touch1);
                oldDistance = nowDistance;
            }
            
            // Both fingers must report Moved in the same frame; a frame where only one moves
            // changes nothing.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                nowDistance = Vector2.Distance(touch0, touch1);

                // Spreading the fingers makes nowDistance larger, so sub turns positive and the
                // camera moves toward +z, closer to the scene. Example: distance 200 to 250 px
                // gives (200 - 250) * -0.1 = 5, so z goes from -100 to -95.
                float sub = oldDistance - nowDistance;
                sub *= -0.1f;

                if (sub != 0)
                {
                    myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y,
                                                         myTrans.position.z + sub);
                    // Clamps z to [-115, -58] after the move.
                    if (myTrans.position.z > -58f)
                    {
                        myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y,
                                                        -58f);
                    }
                    else if (myTrans.position.z < -115f)
                    {
                        myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y,
                                                         -115f);
                    }

                    // Writes the clamped position to this object's transform as well.
                    transform.position = myTrans.position;
                }

                // The gear UI reacts only to movement in the matching direction: zooming out past
                // -86.5 shows it unless the user chose to hide it, and zooming in past -86.5 hides
                // it.
                if (myTrans.position.z < -86.5f && gearUI.uiShow == false && sub < 0)
                {
                    if (inGameUIControl.userWantHide == false)
                    {
                        inGameUIControl.RotateUI(false);
                        gearUI.ShowUI();
                    }
                }
                else if (myTrans.position.z > -86.5f && gearUI.uiShow == true && sub > 0)
                {
                    inGameUIControl.RotateUI(true);
                    gearUI.UnShowUI();
                }

                // Keeps the next Moved frame from applying again the change already applied.
                oldDistance = nowDistance;
            }
            
            // The zoom state is decided when either finger lifts. Bands:
            // [-115, -90) NoZoom, [-90, -65] HalfZoom, above -65 FullZoom. Each branch runs only
            // on a change of state, so the depth camera is resized once per transition.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                if (myTrans.position.z < -90f && myTrans.position.z >= -115f && zoomState != ZoomState.NoZoom)
                {
                    inGameUIControl.RotateUI(false);
                    zoomState = ZoomState.NoZoom;
                    depthCamera.DepthCameraSizeChangeByZoom(zoomState);
                        
                    panningMode = false;
                    // Returning to NoZoom also stops panning and glides the camera back to its
                    // home position.
                    ResetCameraPosition();
                }
                else if (myTrans.position.z >= -90f && myTrans.position.z <= -65f && zoomState != ZoomState.HalfZoom)
                {
                    inGameUIControl.RotateUI(true);
                    zoomState = ZoomState.HalfZoom;
                    depthCamera.DepthCameraSizeChangeByZoom(zoomState);
                    panningMode = true;
                }
                else if (myTrans.position.z > -65f && zoomState != ZoomState.FullZoom)
                {
                    inGameUIControl.RotateUI(true);
                    zoomState = ZoomState.FullZoom;
                    depthCamera.DepthCameraSizeChangeByZoom(zoomState);
                    panningMode = true;
                }

                // Cleared so no stale distance survives; the next Began touch sets a fresh
                // baseline anyway.
                oldDistance = 0;
                // Published on every finger lift, whether or not the state changed.
                GameContext.GetInstance.Zoom = zoomState;
            }
        }
    }

    /// <summary>
    /// Keyboard counterpart of ZoomCamera: each call with an arrow held moves 0.1 along z, the zoom
    /// state is checked on every call instead of on finger lift, the state changes do not call
    /// RotateUI, and the gear UI toggles on position alone without a direction test.
    /// </summary>
    void InOut_PC()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, myTrans.position.z + 0.1f);
            if (myTrans.position.z > -58f)
            {
                myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, -58f);
            }

        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, myTrans.position.z - 0.1f);
            if (myTrans.position.z < -115f)
            {
                myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, -115f);
            }
        }

        if (myTrans.position.z < -90f && myTrans.position.z >= -115f && zoomState != ZoomState.NoZoom)
        {
            zoomState = ZoomState.NoZoom;
            depthCamera.DepthCameraSizeChangeByZoom(zoomState);
                
            panningMode = false;
            ResetCameraPosition();
        }
        else if (myTrans.position.z >= -90f && myTrans.position.z <= -65f && zoomState != ZoomState.HalfZoom)
        {
            zoomState = ZoomState.HalfZoom;
            depthCamera.DepthCameraSizeChangeByZoom(zoomState);
            panningMode = true;
        }
        else if (myTrans.position.z > -65f && zoomState != ZoomState.FullZoom)
        {
            zoomState = ZoomState.FullZoom;
            depthCamera.DepthCameraSizeChangeByZoom(zoomState);
            panningMode = true;
        }

        if (myTrans.position.z < -86.5f && gearUI.uiShow == false)
        {
            if (inGameUIControl.userWantHide == false)
            {
                inGameUIControl.RotateUI(false);
                gearUI.ShowUI();
            }
        }
        else if (myTrans.position.z > -86.5f && gearUI.uiShow == true)
        {
            inGameUIControl.RotateUI(true);
            gearUI.UnShowUI();
        }

        // Written on every call, whether or not the state changed.
        GameContext.GetInstance.Zoom = zoomState;
    }

    /// <summary>
    /// Edge-following without drag input; returns at once when there is no stage or no main
    /// character.
    /// </summary>
    void Panning_PC()
    {
        if (GameContext.GetInstance.stage == null)
            return;

        Character myCharacter = GameContext.GetInstance.stage.mainCharacter;
        if (myCharacter == null)
            return;

        // Viewport coordinates run from (0,0) at the bottom-left of the screen to (1,1) at the
        // top-right, so 0.2 and 0.8 mark the side margins.
        Vector3 characterPosInScreen = GetComponent<Camera>().WorldToViewportPoint(myCharacter.transform.position);
        Room curRoom = RoomManager.GetInstance.GetFocusRoom();
        ZoomState curState = GameContext.GetInstance.Zoom;
        GameContext gameContext = GameContext.GetInstance;

        // First step, using an edge stored by an earlier call: once the room is still and the
        // character is in one of five idle states, the camera moves toward that edge by the
        // character's viewport coordinate plus a margin. Example: Right edge with x at 0.85 moves
        // it 0.85 + 0.4 = 1.25 units right; Left edge with x at 0.1 moves it 0.1 + 0.8 = 0.9 units
        // left.
        if (edge != PanningEdge.Non)
        {
            if (!curRoom.isMove)
            {
                if (myCharacter.State == CharacterState.Stand || myCharacter.State == CharacterState.Browse || myCharacter.State == CharacterState.UseLamp || myCharacter.State == CharacterState.Stop || myCharacter.State == CharacterState.LadderMiss)
                {
                    switch (edge)
                    {
                        case PanningEdge.Non:
                            {
                                break;
                            }
                        case PanningEdge.Left:
                            {
                                this.transform.Translate(-characterPosInScreen.x - xMargin * 2f, 0f, 0f);
                                break;
                            }
                        case PanningEdge.Right:
                            {
                                this.transform.Translate(characterPosInScreen.x + xMargin, 0f, 0f);
                                break;
                            }
                        case PanningEdge.Down:
                            {
                                // Down and Up also shift sideways when the character is near a
                                // side: for Down, x below 0.2 shifts left by x + 0.4, and x above
                                // 0.8 shifts right by x + 1.6 with a larger downward step.
                                if (characterPosInScreen.x < 0.2f)
                                {
                                    this.transform.Translate(-characterPosInScreen.x - xMargin, -characterPosInScreen.y - yMargin, 0f);
                                }
                                else if (characterPosInScreen.x > 0.8f)
                                {
                                    this.transform.Translate(characterPosInScreen.x + xMargin * 4f, -characterPosInScreen.y - yMargin * 4f, 0f);
                                }
                                else
                                {
                                    this.transform.Translate(0f, -characterPosInScreen.y - yMargin * 2f, 0f);
                                }
                                break;
                            }
                        case PanningEdge.Up:
                            {
                                if (characterPosInScreen.x < 0.2f)
                                {
                                    this.transform.Translate(-characterPosInScreen.x - xMargin * 4f, characterPosInScreen.y + yMargin, 0f);
                                }
                                else if (characterPosInScreen.x > 0.8f)
                                {
                                    this.transform.Translate(characterPosInScreen.x + xMargin, characterPosInScreen.y + yMargin, 0f);
                                }
                                else
                                {
                                    this.transform.Translate(0f, characterPosInScreen.y + yMargin, 0f);
                                }
                                break;
                            }
                    }
                }
            }

            // The stored edge is cleared only once the character sits inside the box x in (0.2,
            // 0.8), y in (0.2, 0.7); until then each idle call repeats the step, so the camera
            // keeps moving over several frames.
            if (characterPosInScreen.x > 0.2f && characterPosInScreen.x < 0.8f && characterPosInScreen.y > 0.2f && characterPosInScreen.y < 0.7f)
            {
                edge = PanningEdge.Non;
            }
        }

        if (myCharacter != null && curRoom != null)
        {
            // Second step: while the room moves or the character is busy, record which edge it is
            // near; the vertical test runs last and overrides the horizontal one. Example: a
            // character at (0.1, 0.1) is first marked Left, then Down, and Down is kept.
            if (curRoom.isMove || (myCharacter.State != CharacterState.Stand && myCharacter.State != CharacterState.Browse && myCharacter.State != CharacterState.UseLamp && myCharacter.State != CharacterState.Stop && myCharacter.State != CharacterState.LadderMiss))
            {
	            if (characterPosInScreen.x <= 0.2f)
	            {
	                edge = PanningEdge.Left;
	            }
	            else if (characterPosInScreen.x >= 0.8f)
	            {
	                edge = PanningEdge.Right;
	            }
	
	            if (characterPosInScreen.y <= 0.2f)
	            {
	                edge = PanningEdge.Down;
	                return;
	            }
	            else if (characterPosInScreen.y >= 0.7f)
	            {
	                edge = PanningEdge.Up;
	            }
            }
        }
    }
    

    // Camera panning by drag
    private bool dragEnable = false;
    /// <summary>
    /// Waits 0.001 seconds, which resumes on a later frame, so dragEnable stays true through the
    /// frame in which the finger lifts and a GetDragable call in that frame still sees the drag.
    /// </summary>
    IEnumerator DisableDrag()
    {
        yield return new WaitForSeconds(0.001f);
        dragEnable = false;
    }

    /// <summary>
    /// Order within one call: one-finger drag, then following a stored edge, then recording a new
    /// edge. Unlike Panning_PC it has no null checks, so a stage, a main character and a focused
    /// room must exist whenever panningMode is true.
    /// </summary>
    void PanningCamera()
    {
        if (panningMode)
        {
            Vector3 touchMvPosition = Vector3.zero;

            GameContext context = GameContext.GetInstance;
            Character myCharacter = context.stage.mainCharacter;
            Vector3 characterPosInScreen = GetComponent<Camera>().WorldToViewportPoint(myCharacter.transform.position);
            Room curRoom = RoomManager.GetInstance.GetFocusRoom();


            if (Input.touchCount == 1)
            {
                // Converting to viewport units makes the drag distance independent of screen
                // resolution.
                touchMvPosition = GetComponent<Camera>().ScreenToViewportPoint(Input.GetTouch(0).position);

                // screen drag
                if (zoomState == ZoomState.FullZoom || zoomState == ZoomState.HalfZoom)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        RaycastHit hit;
                        // A touch that begins on the focused room's collider is taken as a room
                        // slide and does not drag the camera.
                        Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position), out hit);
                        if (hit.collider == curRoom.GetComponent<Collider>())
                        {
                            roomSlide = true;
                        }

                        touchOldPosition = touchMvPosition;
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        if (roomSlide)
                        {
                            return;
                        }
                        else
                        {
                            if (dragEnable == false)
                                dragEnable = true;
                            Debug.Log("DRAG ENABLE SETTED");
                        }

                        // Old minus new moves the camera opposite to the finger, so the scene
                        // follows the finger. Example: the finger moves from x 0.50 to 0.52, a
                        // delta of -0.02 times 50 moves the camera 1 unit left.
                        touchDeltaPosition = touchOldPosition - touchMvPosition;
                        transform.Translate(touchDeltaPosition.x * screenMoveSpeed, touchDeltaPosition.y * screenMoveSpeed, 0);

                        touchOldPosition = touchMvPosition;

                        // Clamps the camera to x within ±Width*17/2 and y within ±Height*19/2; a
                        // stage of Width 4 gives ±34. Each clamping branch returns, which skips
                        // edge-following for that frame, while a position inside the bounds falls
                        // through to it.
                        Stage curStage = context.stage;
                        if (GetComponent<Camera>().transform.position.x < -(curStage.Width * 17f / 2f))
                        {
                            if (GetComponent<Camera>().transform.position.y < -(curStage.Height * 19f / 2f))
                            {
                                GetComponent<Camera>().transform.position = new Vector3(-(curStage.Width * 17f / 2f), -(curStage.Height * 19f / 2f), GetComponent<Camera>().transform.position.z);
                                return;
                            }
                            else if (GetComponent<Camera>().transform.position.y > curStage.Height * 19f / 2f)
                            {
                                GetComponent<Camera>().transform.position = new Vector3(-(curStage.Width * 17f / 2f), curStage.Height * 19f / 2f, GetComponent<Camera>().transform.position.z);
                                return;
                            }
                            else
                            {
                                GetComponent<Camera>().transform.position = new Vector3(-(curStage.Width * 17f / 2f), GetComponent<Camera>().transform.position.y, GetComponent<Camera>().transform.position.z);
                                return;
                            }
                        }
                        else if (GetComponent<Camera>().transform.position.x > curStage.Width * 17f / 2f)
                        {
                            if (GetComponent<Camera>().transform.position.y < -(curStage.Height * 19f / 2f))
                            {
                                GetComponent<Camera>().transform.position = new Vector3(curStage.Width * 17f / 2f, -(curStage.Height * 19f / 2f), GetComponent<Camera>().transform.position.z);
                                return;
                            }
                            else if (GetComponent<Camera>().transform.position.y > curStage.Height * 19f / 2f)
                            {
                                GetComponent<Camera>().transform.position = new Vector3(curStage.Width * 17f / 2f, curStage.Height * 19f / 2f, GetComponent<Camera>().transform.position.z);
                                return;
                            }
                            else
                            {
                                GetComponent<Camera>().transform.position = new Vector3(curStage.Width * 17f / 2f, GetComponent<Camera>().transform.position.y, GetComponent<Camera>().transform.position.z);
                                return;
                            }
                        }
                        else
                        {
                            if (GetComponent<Camera>().transform.position.y < -(curStage.Height * 19f / 2f))
                            {
                                GetComponent<Camera>().transform.position = new Vector3(GetComponent<Camera>().transform.position.x, -(curStage.Height * 19f / 2f), GetComponent<Camera>().transform.position.z);
                                return;
                            }
                            else if (GetComponent<Camera>().transform.position.y > curStage.Height * 19f / 2f)
                            {
                                GetComponent<Camera>().transform.position = new Vector3(GetComponent<Camera>().transform.position.x, curStage.Height * 19f / 2f, GetComponent<Camera>().transform.position.z);
                                return;
                            }
                        }

                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // Ending the touch lets the next one drag the camera again and starts the
                        // delayed clear of dragEnable.
                        roomSlide = false;
						StartCoroutine(DisableDrag());
                    }
                }
            }

            // auto follow character
            if (edge != PanningEdge.Non)
            {
                // Same follow step as in Panning_PC, run after any drag of this frame, so both
                // movements can add up within one frame.
                if (!curRoom.isMove)
                {
                    if (myCharacter.State == CharacterState.Stand || myCharacter.State == CharacterState.Browse ||
                        myCharacter.State == CharacterState.UseLamp || myCharacter.State == CharacterState.Stop ||
                        myCharacter.State == CharacterState.LadderMiss)
                    {
                        switch (edge)
                        {
                            case PanningEdge.Non:
                                {
                                    break;
                                }
                            case PanningEdge.Left:
                                {
                                    transform.Translate(-characterPosInScreen.x - xMargin * 2f, 0f, 0f);
                                    break;
                                }
                            case PanningEdge.Right:
                                {
                                    transform.Translate(characterPosInScreen.x + xMargin, 0f, 0f);
                                    break;
                                }
                            case PanningEdge.Down:
                                {
                                    if (characterPosInScreen.x < 0.2f)
                                    {
                                        transform.Translate(-characterPosInScreen.x - xMargin,
                                            -characterPosInScreen.y - yMargin, 0f);
                                    }
                                    else if (characterPosInScreen.x > 0.8f)
                                    {
                                        transform.Translate(characterPosInScreen.x + xMargin * 4f,
                                            -characterPosInScreen.y - yMargin * 4f, 0f);
                                    }
                                    else
                                    {
                                        transform.Translate(0f, -characterPosInScreen.y - yMargin * 2f, 0f);
                                    }
                                    break;
                                }
                            case PanningEdge.Up:
                                {
                                    if (characterPosInScreen.x < 0.2f)
                                    {
                                        transform.Translate(-characterPosInScreen.x - xMargin * 4f,
                                            characterPosInScreen.y + yMargin, 0f);
                                    }
                                    else if (characterPosInScreen.x > 0.8f)
                                    {
                                        transform.Translate(characterPosInScreen.x + xMargin,
                                            characterPosInScreen.y + yMargin, 0f);
                                    }
                                    else
                                    {
                                        transform.Translate(0f, characterPosInScreen.y + yMargin, 0f);
                                    }
                                    break;
                                }
                        }
                    }
                }

                // The same inner box as in Panning_PC clears the stored edge.
                if (characterPosInScreen.x > 0.2f && characterPosInScreen.x < 0.8f && characterPosInScreen.y > 0.2f && characterPosInScreen.y < 0.7f)
                {
                    edge = PanningEdge.Non;
                }
            }

            // Unlike Panning_PC, marking Down does not return, and a final inner-box test resets
            // the edge to Non when the character is inside the box. Example: a character at (0.5,
            // 0.75) is marked Up; one at (0.5, 0.5) ends as Non.
            if (curRoom.isMove || (myCharacter.State != CharacterState.Stand && myCharacter.State != CharacterState.Browse && myCharacter.State != CharacterState.UseLamp && myCharacter.State != CharacterState.Stop && myCharacter.State != CharacterState.LadderMiss))
            {
                if (characterPosInScreen.x <= 0.2f)
                {
                    edge = PanningEdge.Left;
                }
                else if (characterPosInScreen.x >= 0.8f)
                {
                    edge = PanningEdge.Right;
                }

                if (characterPosInScreen.y <= 0.2f)
                {
                    edge = PanningEdge.Down;
                }
                else if (characterPosInScreen.y >= 0.7f)
                {
                    edge = PanningEdge.Up;
                }

                if (characterPosInScreen.y > 0.2f && characterPosInScreen.y < 0.7f && characterPosInScreen.x > 0.2f && characterPosInScreen.x < 0.8f)
                {
                    edge = PanningEdge.Non;
                }
            }
           
        }
    }
}
