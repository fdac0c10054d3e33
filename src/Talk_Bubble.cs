/*
 * Drives a world-space speech bubble: it scales it in and out with iTween, times how long it
 * stays, lets the player skip it, and each frame positions it near its parent. ShowDialogAni or
 * ShowDialogAniSkippable start the DialogAni coroutine, which sets eventDialogFinished and
 * GameContext.TalkBubbleOnOff when done; CheckInput can end it early. When the parent's name
 * starts with "Ann", LateUpdate picks one of four screen quadrants from the main character's
 * viewport position and places and flips the bubble to match. Outside a running game, after
 * finishing, or at full zoom the bubble is detached from its parent and, at full zoom or when the
 * UI is hidden, shrunk to near zero.
 */
using UnityEngine;
using System.Collections;
using System;

public class Talk_Bubble : MonoBehaviour {

    public enum BubblePosSide
    {
        LEFTUP = 0,
        RIGHTUP,
        LEFTDOWN,
        RIGHTDOWN,
    }
    /// <summary>
    /// Set true when the timed animation ends or the player skips; Update and LateUpdate stop
    /// steering the bubble once it is set.
    /// </summary>
    public bool eventDialogFinished = false;

    Camera uiCamera;
    /// <summary>
    /// skippable opens the window in which a click or an A press ends the bubble; changeLeft and
    /// changeDown record which half of the screen the main character is in.
    /// </summary>
    bool skippable = false, changeLeft = false, changeDown = false;
    UILabel dialogBox;
    /// <summary>
    /// Multiplier along the camera-to-parent line used in SetFoward: -5 at no zoom and -6.5 at half
    /// zoom.
    /// </summary>
    float weight = -5f;

    BubblePosSide side = BubblePosSide.RIGHTUP;

    /// <summary>
    /// Per-side offsets: the Val set applies at no zoom and the Half set at half zoom; x and y are
    /// added to the projected point, while z replaces it.
    /// </summary>
    float xFixVal, yFixVal, zFixVal;
    float xFixHalf, yFixHalf, zFixHalf;
    Transform myTrans;
    /// <summary>
    /// When true, the next skip input only clears this flag instead of ending the bubble.
    /// </summary>
    public bool itemUseEvent = false;

    InGameUIControl uiControl;

    /// <summary>
    /// Start runs after the first OnEnable, so uiControl is still null during that first enable.
    /// </summary>
    void Start()
    {
        myTrans = transform;

        uiCamera = UICamera.mainCamera;
        dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
		uiControl = GameObject.Find("UI").GetComponentInChildren<InGameUIControl> ();
    }

    void Update()
    {
        // While the bubble is active in a running game and not at full zoom, input is read;
        // otherwise the bubble is detached so it stops following its parent.
        if (GameContext.GetInstance.isGameStart && !eventDialogFinished && GameContext.GetInstance.Zoom != ZoomState.FullZoom)
        {
            CheckInput();
        }
        else if(myTrans.parent != null)
        {
            myTrans.parent = null;
        }

        // Runs every frame, whichever branch above was taken.
        HideBubbleAtFullZoom();
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update in the frame, so the bubble is placed from the
        // parent's final position for that frame.
        if (GameContext.GetInstance.isGameStart && !eventDialogFinished && GameContext.GetInstance.Zoom != ZoomState.FullZoom)
        {
            SetFoward();
        }
    }

	void OnEnable()
	{
		// uiControl is assigned in Start, so this reset runs only on re-enables, where it also
		// restores no zoom.
		if (uiControl != null) {
            Debug.Log ("HideINIT");
			uiControl.InitHideState();
            GameContext.GetInstance.Zoom = ZoomState.NoZoom;
		}
	}

    void HideBubbleAtFullZoom()
    {
		if (GameContext.GetInstance.Zoom == ZoomState.FullZoom || ((uiControl!=null) && uiControl.GetHideState()))
        {
            // A near-zero scale hides the bubble while keeping the object and its scripts active.
            myTrans.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        }
    }

    void SetFoward()
    {
        // Only parents whose name starts with "Ann" are followed; for any other parent this method
        // does nothing.
        if (myTrans.parent != null && myTrans.parent.name.StartsWith("Ann"))
        {
            GameContext gameContext = GameContext.GetInstance;
            // The side is chosen first so that the offsets set below match the current quadrant.
            SetBubbleRotation();

            if (gameContext.Zoom == ZoomState.NoZoom)
            {
                weight = -5f;
            }
            else if (gameContext.Zoom == ZoomState.HalfZoom)
            {
                weight = -6.5f;
            }

            myTrans.forward = uiCamera.transform.forward;

            Transform camTrans = uiCamera.transform;
            Quaternion q = Quaternion.identity;
            // Each side sets its offsets, applies the same quaternion to the bubble and its label,
            // and anchors the label with a right pivot for the left sides and a left pivot for the
            // right sides; RIGHTUP is the default and uses identity rotation.
            if (side == BubblePosSide.LEFTUP)
            {
                xFixVal = -0.5f;
                yFixVal = 25f;
                zFixVal = -30f;
                xFixHalf = -0.5f;
                yFixHalf = 35f;
                zFixHalf = -15f;
                q *= new Quaternion(0, 180, 0, 0);
                dialogBox.transform.localRotation = new Quaternion(0, 180, 0, 0);
                dialogBox.pivot = UIWidget.Pivot.Right;
            }
            else if (side == BubblePosSide.LEFTDOWN)
            {
                xFixVal = -0.5f;
                yFixVal = 21f;
                zFixVal = -30f;
                xFixHalf = -1f;
                yFixHalf = 35f;
                zFixHalf = -15f;
                q *= new Quaternion(0, 0, 180, 0);
                dialogBox.transform.localRotation = new Quaternion(0, 0, 180, 0);
                dialogBox.pivot = UIWidget.Pivot.Right;
            }
            else if (side == BubblePosSide.RIGHTDOWN)
            {
                xFixVal = 2f;
                yFixVal = 21f;
                zFixVal = -30f;
                xFixHalf = 2f;
                yFixHalf = 35f;
                zFixHalf = -15f;
                q *= new Quaternion(180, 0, 0, 0);
                dialogBox.transform.localRotation = new Quaternion(180, 0, 0, 0);
                dialogBox.pivot = UIWidget.Pivot.Left;
            }
            else
            {
                xFixVal = 2f;
                yFixVal = 25f;
                zFixVal = -30f * 1f;
                xFixHalf = 2f;
                yFixHalf = 35f;
                zFixHalf = -15f;
                dialogBox.transform.localRotation = Quaternion.identity;
                dialogBox.pivot = UIWidget.Pivot.Left;
            }
            // The label is kept at local z = 1 whatever its x and y are.
            dialogBox.transform.localPosition = new Vector3(dialogBox.transform.localPosition.x, dialogBox.transform.localPosition.y, 1f);

            myTrans.rotation = q;

            // Dividing the camera-to-parent vector by its component along the camera forward gives
            // a vector whose forward component is 1, and scaling it by weight gives a point on
            // that line; with forward (0,0,1) and the parent at camera + (2,1,10), dot is 10, v is
            // (0.2,0.1,1) and weight -5 gives an offset of (-1,-0.5,-5).
            Vector3 targetDir = myTrans.parent.transform.position - camTrans.position;
            Vector3 forward = camTrans.forward;
            float dot = Vector3.Dot(targetDir, forward);
            Vector3 v = targetDir / dot;

            Vector3 p = camTrans.position + v * weight;
            // While an iTween component is animating, the scale is left to it; otherwise the scale
            // snaps back to 1.5.
            if (myTrans.GetComponent<iTween>() == null)
                myTrans.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            // x and y are shifted by the side's offsets, but z is set to an absolute value.
            if (gameContext.Zoom == ZoomState.NoZoom)
            {
                p.x += xFixVal;
                p.y += yFixVal;
                p.z = zFixVal;
            }
            else if (gameContext.Zoom == ZoomState.HalfZoom)
            {
                p.x += xFixHalf;
                p.y += yFixHalf;
                p.z = zFixHalf;
            }

            myTrans.position = p;
        }
    }

    void CheckInput()
    {
        GameContext gameContext = GameContext.GetInstance;

        // A click or A press counts only while the bubble is skippable, not finished and not
        // paused; clearing skippable first makes one press act only once.
        if (!eventDialogFinished && skippable && !gameContext.IsPause)
        {
            if (Input.GetMouseButtonDown(0) || XBoxController.GetInstance.IsKeyDown_A())
            {
                skippable = false;

                // An item-use event consumes this press without finishing the bubble.
                if (itemUseEvent)
                {
                    itemUseEvent = false;
                    return;
                }
                eventDialogFinished = true;
                HideDialog();
            }
        }
        if (!gameContext.isGameStart)
        {
            HideDialog();
        }
    }

    public BubblePosSide GetBubblePosSide()
    {
        return side;
    }

    public void SetBubbleRotation()
    {
        // Viewport coordinates run from 0 to 1 starting at the bottom-left, so 0.5 splits the
        // screen in half.
        Vector3 mainScreenPos = Camera.main.WorldToViewportPoint(GameContext.GetInstance.stage.mainCharacter.transform.position);

        if (mainScreenPos.x > 0.5f)
            changeLeft = true;
        else
            changeLeft = false;
        if(mainScreenPos.y > 0.5f)
            changeDown = true;
        else
            changeDown = false;

        // The bubble goes to the side opposite the character: viewport (0.7, 0.3) sets changeLeft
        // but not changeDown, giving LEFTUP, while (0.2, 0.8) gives RIGHTDOWN.
        if (changeLeft && changeDown)
        {
            side = BubblePosSide.LEFTDOWN;
        }
        else if (changeLeft && !changeDown)
        {
            side = BubblePosSide.LEFTUP;
        }
        else if (!changeLeft && changeDown)
        {
            side = BubblePosSide.RIGHTDOWN;
        }
        else
        {
            side = BubblePosSide.RIGHTUP;
        }
    }

    /// <summary>
    /// Stops the timing coroutine, detaches the bubble, shrinks it over 0.3 s and clears the global
    /// bubble flag; eventDialogFinished is left for the caller to set.
    /// </summary>
    public void HideDialog()
    {
        print("StopAllCoroutines called");
        StopAllCoroutines();
       

            transform.parent = null;

            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.3f, "easeType", iTween.EaseType.easeInQuint));

        GameContext.GetInstance.TalkBubbleOnOff = false;

        changeDown = false;
        changeLeft = false;

        if (myTrans.parent != null && myTrans.parent.name.StartsWith("Ann"))
        {
            myTrans.rotation = Quaternion.identity;
            dialogBox.transform.localRotation = Quaternion.identity;
            dialogBox.pivot = UIWidget.Pivot.Left;
        }
        
    }

    /// <summary>
    /// The bubble can be skipped only after DialogAni's 0.7 s lead-in.
    /// </summary>
    public void ShowDialogAni(float _time)
    {
        StopAllCoroutines();
        GameContext.GetInstance.TalkBubbleOnOff = true;
        skippable = false;

        StartCoroutine(DialogAni(_time));
    }

    /// <summary>
    /// Same as ShowDialogAni, but skippable from the start, lead-in included.
    /// </summary>
    public void ShowDialogAniSkippable(float _time)
    {
        print("ShowDialogAniSkippable");

        StopAllCoroutines();
        GameContext.GetInstance.TalkBubbleOnOff = true;
        skippable = true;

        StartCoroutine(DialogAni(_time));
    }

    public bool GetDialogFinished()
    {
        return eventDialogFinished;
    }

    /// <summary>
    /// Toggles only the direct children, so this object and its Update keep running.
    /// </summary>
    public void SetBubbleActive(bool _value)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(_value);
        }
    }

    /// <summary>
    /// With _time = 2: the scale-in starts, any pause is waited out, skipping opens 0.7 s later,
    /// closes 2 s after that, and a 0.3 s shrink follows, so eventDialogFinished is set about 3 s
    /// after the pause ends; WaitForSeconds counts scaled time.
    /// </summary>
    IEnumerator DialogAni(float _time)
    {
        GameContext gc = GameContext.GetInstance;

        eventDialogFinished = false;
        myTrans.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // Bubbles under "Ann" parents grow to 1.5 on every axis, others to a flatter 0.5, 0.5,
        // 0.3.
        if(transform.parent.name.StartsWith("Ann"))
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        else
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.3f), "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        
        // Checks once per physics step until GameContext reports the game unpaused.
        while (gc.IsPause)
        {
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.7f);

        skippable = true;

        yield return new WaitForSeconds(_time);

        skippable = false;

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.3f, "easeType", iTween.EaseType.easeInQuint));

        yield return new WaitForSeconds(0.3f);

        eventDialogFinished = true;

        gc.TalkBubbleOnOff = false;

        yield return null;
    }
}
