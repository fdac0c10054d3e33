/*
 * Drives scripted room-event actions: speech bubbles for the main character (Anne) and the Lamp,
 * actor animations, pointing at room objects, and timed highlight glows. Callers set the public
 * fields (actor, scriptContent, targetRoomID, time and others) and then call an action method.
 * Each method sets isAction to true once its action is done. ShowAnimation and ObjectGlow are
 * built to be called again and again: they keep progress in loopCount and time between calls. All
 * three dialog methods share one scene object named "talk_bubble", reparenting and moving it. They
 * all size it through ResizeBubbleFix.
 */
using UnityEngine;

public class Room2Action
{	
	/// <summary>
	/// The InGameUI lookup is static, so only the first construction that finds it null searches
	/// for "Gear". Every later instance reuses that cached component.
	/// </summary>
	public Room2Action()
	{
		if(inGameUI == null)
		{
			GameObject gearObj = GameObject.Find("Gear");
			inGameUI = gearObj.GetComponent<InGameUI>();
		}
	}
	private enum PieceState
	{
		LampUpRight = 0,
		LampUpMiddle,
		LampUpDown,
		LampMiddleRight,
		LampMiddleMiddle,
		LampMiddleDown,
		LampDownRight,
		LampDownMiddle,
		LampDownDown,
		AnneUpRight,
		AnneUpMiddle,
		AnneUpDown,
		AnneMiddleRight,
		AnneMiddleMiddle,
		AnneMiddleDown,
		AnneDownRight,
		AnneDownMiddle,
		AnneDownDown,
		
		Lamp,
		Anne,
		DEFAULT,
	}
	
    public string name;
    public string actor;
    public string aniType;
    public string objType;
    /// <summary>
    /// Seconds accumulated by ObjectGlow through Time.deltaTime. It is reset to zero only in
    /// ObjectGlow's arrow branch.
    /// </summary>
    public float time;
	public int scriptIndex;
	public string scriptContent;
	/// <summary>
	/// Completion flag set to true by each action method when its step is finished. It is never
	/// cleared here.
	/// </summary>
	public bool isAction;
	/// <summary>
	/// Number of clip plays that ShowAnimation has started on this instance. It persists across
	/// calls and is compared with loopState.
	/// </summary>
	public int loopCount;
	public IAPItem iapItem = IAPItem.NoItem;
    /// <summary>
    /// Overwritten by ShowAnimation's loop argument on every call. A negative value selects the
    /// play-until-click mode.
    /// </summary>
    public int loopState = -1;
	public string guideType;
    /// <summary>
    /// Used by TargetFinger, ObjectGlow and HideObjectGlow to look up targetRoom through
    /// RoomManager.GetEventRoom.
    /// </summary>
    public int targetRoomID = -1;
	/// <summary>
	/// Shared by all instances. ObjectGlow reads its help-view state to decide whether any glow is
	/// shown.
	/// </summary>
	private static InGameUI inGameUI;
    private Room targetRoom;
    public Vector2 guideTarget = Vector2.zero;
    /// <summary>
    /// Set by TargetFinger once a target object is found. It is cleared by RemoveFinger, or at once
    /// when the player already views the target room.
    /// </summary>
    public bool isTargetSelected;
    private GameObject targetObj;
    
    /// <summary>
    /// Positions and fills the shared talk bubble for _actor, then plays its show animation with
    /// _time. It returns without touching isAction if any of these is true: there is no main
    /// character, the character is Dead or Die, there is no talk_bubble, the actor object is
    /// missing, or scriptContent is null.
    /// </summary>
    public void ShowDialog(string _actor, int _scriptIndex, float _time = 1f)
	{
		Character character = GameContext.GetInstance.stage.mainCharacter;
		GameObject actorObj = null;

        if (character == null)
        {
            return;
        }

        if (character.State == CharacterState.Dead || character.State == CharacterState.Die)
        {
            return;
        }
		
		GameObject talkObj = GameObject.Find("talk_bubble");

		if (talkObj == null)
		{
			return;
		}
		
		Debug.Log("ShowDialog : " + _actor);

		Transform talkTransform = talkObj.transform;
		UILabel dialoginfo = talkTransform.GetComponentInChildren<UILabel>();
		
	    // Distance along the camera ray at which Anne's bubble is placed. See the projection
	    // below.
	    float fDist = 80.0f;
		
		// Detaching first means that the default case leaves the bubble unparented, because it
		// never assigns a new parent.
		talkTransform.parent = null;
		
		switch (_actor)
		{
			case "Anne":
				if (character == null) return;
				actorObj = character.gameObject;
				talkTransform.parent = character.transform;
				break;
			
			case "Lamp":
				if (GameObject.Find("mouth") == null) return;
				actorObj = GameObject.Find("mouth").gameObject;
				talkTransform.parent = GameObject.Find("Gear").transform;
				break;
			
			default:
				// Any other actor name is looked up directly. Only names starting with "Ann" or
				// "mouth" get a position in the branches below.
				actorObj = GameObject.Find(_actor);
				if (actorObj == null) return;
				break;
		}
		
		// Tests the found object's name, not _actor. A default-case object whose name begins with
		// "Ann" also takes the camera-projected layout.
		if (actorObj.name.StartsWith("Ann"))
		{
			//main camera
			Transform mainCameraTransform = Camera.main.transform;
						
			talkTransform.rotation = Quaternion.identity;
			dialoginfo.transform.localRotation = Quaternion.identity;
			
			//캐릭터 위치를 월드 좌표로 변환 
			Vector3 v3Diff = actorObj.transform.position - mainCameraTransform.position; 
			Vector3 v3ForwardDir = mainCameraTransform.forward; 
			float fDot = Vector3.Dot(v3Diff, v3ForwardDir); 
			// Dividing by the forward component of v3Diff makes that component 1, so multiplying
			// by fDist puts the point 80 units along forward on the camera-to-actor ray. Example:
			// an actor 200 units ahead yields a point 40% of the way to it.
			Vector3 v3Scaled = v3Diff / fDot;
			Vector3 v3NewPos = mainCameraTransform.position + v3Scaled * fDist;
			// After the projection, depth is forced to -30 and the bubble is lifted 8 units above
			// the projected point.
			v3NewPos.z = -30.0f;
			v3NewPos.y += 8;
			
			dialoginfo.maxLineCount = 3;
			talkTransform.position = v3NewPos; 
			// Makes the bubble face the same way as the camera.
			talkTransform.forward = v3ForwardDir;
		}
		else if (actorObj.name.StartsWith("mouth"))
		{
			// The Lamp bubble takes the world position of the LampBubblePos marker. The rotation
			// and the left pivot are applied to both the bubble and its label.
			talkTransform.position = GameObject.Find("LampBubblePos").transform.position;
			
			talkTransform.parent = GameObject.Find("Gear").transform;
			talkTransform.rotation = new Quaternion(180, 0, 0, 0);
			dialoginfo.transform.localRotation = new Quaternion(180, 0, 0, 0);
			
			dialoginfo.pivot = UIWidget.Pivot.Left;
			dialoginfo.maxLineCount = 4;
		}
		
		
		// With no scriptContent the method stops here. The bubble has already been moved, but it
		// is not animated and isAction stays as it was.
		if (scriptContent != null)
		{
            Transform[] children = talkTransform.GetComponentsInChildren<Transform>();
            // Starts as null. In C#, null + string gives the string, so the first kept line needs
            // no special case.
            string perchar = null;
	        foreach (Transform child in children)
	        {
	            if (child.name.Equals("DialogBox"))
				{
					UILabel label = child.GetComponentInChildren<UILabel>();
					string[] strArr = scriptContent.Split('\n');
					foreach (string temp in strArr)
					{
						// Blank lines and ScriptIndex header lines are dropped. The kept lines are
						// joined with no separator. Example: "ScriptIndex 3\nHello\nWorld" gives
						// "HelloWorld".
						if (temp.Length <= 0 || temp.StartsWith("ScriptIndex")) continue;
						perchar += temp;
						label.text = perchar;
				
						// ResizeBubbleFix chooses its layout from the actor field, not from
						// _actor. The caller's actor value decides between the Lamp and Anne
						// layouts here.
						ResizeBubbleFix(talkTransform);
					}
				}
	        }		
		}
		else
		{
			return;
		}
		
		// Unlike the Ann/Lamp variants below, this uses the non-skippable show animation.
		talkTransform.GetComponent<Talk_Bubble>().ShowDialogAni(_time);
        isAction = true;
	}

    /// <summary>
    /// Shows strText in Anne's bubble, using the same camera projection as ShowDialog. It does
    /// nothing in a MapTestField stage or while TalkBubbleOnOff is set. Any exception is logged
    /// together with a game snapshot instead of being rethrown.
    /// </summary>
    public void ShowDialogAnn(string strText, float _time = 1f)
    {
		try
		{
			Debug.Log("[ShowDialogAnn] : " + strText);
			
			GameContext ctx = GameContext.GetInstance;
			
			if( ctx.stage is MapTestField )
				return;
			
			if( ctx.TalkBubbleOnOff )
			{
				return;
			}
			
			Character character = ctx.stage.mainCharacter;
	
			if (character.State == CharacterState.Dead || character.State == CharacterState.Die)
			{
				return;
			}
			
			Transform talkTransform = GameObject.Find("talk_bubble").transform;
			UILabel dialoginfo = talkTransform.GetComponentInChildren<UILabel>();
			
			float fDist = 80.0f;
			
			talkTransform.parent = null;			
			// Set before ResizeBubbleFix so that the Anne branch of the layout is used.
			actor = "Anne";
			
			GameObject actorObj = character.gameObject;
			talkTransform.parent = character.transform;
			
			//main camera
			Transform mainCameraTransform = Camera.main.transform;
			talkTransform.rotation = Quaternion.identity;
			dialoginfo.transform.localRotation = Quaternion.identity;
			
            //캐릭터 위치를 월드 좌표로 변환 
			Vector3 v3Diff = actorObj.transform.position - mainCameraTransform.position; 
			Vector3 v3ForwardDir = mainCameraTransform.forward; 
			float fDot = Vector3.Dot(v3Diff, v3ForwardDir); 
			Vector3 v3Scaled = v3Diff / fDot;
			Vector3 v3NewPos = mainCameraTransform.position + v3Scaled * fDist;
			v3NewPos.z = -30.0f;
			v3NewPos.y += 8;
			
			dialoginfo.maxLineCount = 3;
			talkTransform.position = v3NewPos; 
			talkTransform.forward = v3ForwardDir;

            Transform[] children = talkTransform.GetComponentsInChildren<Transform>();
	        foreach (Transform child in children)
	        {
	            if (child.name.Equals("DialogBox"))
				{
	                UILabel label = child.GetComponentInChildren<UILabel>();
					label.text = strText;
					ResizeBubbleFix(talkTransform);
	            }
	        }				
			talkTransform.GetComponent<Talk_Bubble>().ShowDialogAniSkippable(_time);            
            isAction = true;
		}
		catch (System.Exception e)
		{
			// Logs the message, the stack trace and the game snapshot, then the full exception.
			// The caller never sees the exception, and isAction stays unset.
			Debug.unityLogger.LogError("[Exception]", e.Message);
			Debug.Log("[StackTrace] " + e.StackTrace);
			GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
			Debug.unityLogger.LogException(e);
        }	
	}
	
	/// <summary>
	/// Lamp counterpart of ShowDialogAnn, with the same stage and TalkBubbleOnOff guards. There is
	/// no try/catch: a missing talk_bubble, Gear or LampBubblePos object throws to the caller.
	/// </summary>
	public void ShowDialogLamp(string strText, float _time = 1f)
	{
		Debug.Log("[ShowDialogLamp] : " + strText);
		
		GameContext ctx = GameContext.GetInstance;
			
		if( ctx.stage is MapTestField )
		{
			return;
		}
		
		if( ctx.TalkBubbleOnOff )
		{
			return;
		}
		
		Transform talkTransform = GameObject.Find("talk_bubble").transform;
		UILabel dialoginfo = talkTransform.GetComponentInChildren<UILabel>();
		
		if (GameObject.Find("mouth") == null)
		{
			return;
		}
		
		// Set so that ResizeBubbleFix takes the Lamp branch.
		actor = "Lamp";
		GameObject actorObj = GameObject.Find("mouth").gameObject;
		talkTransform.parent = GameObject.Find("Gear").transform;
					
		// The bubble is detached before it is moved, so the position is applied in world space.
		// Assigning parent afterwards keeps that world position under Gear.
		talkTransform.parent = null;
		talkTransform.position = GameObject.Find("LampBubblePos").transform.position;
		
		talkTransform.parent = GameObject.Find("Gear").transform;
		talkTransform.rotation = new Quaternion(180, 0, 0, 0);
		dialoginfo.transform.localRotation = new Quaternion(180, 0, 0, 0);
		
		dialoginfo.pivot = UIWidget.Pivot.Left;
		dialoginfo.maxLineCount = 4;
		
        Transform[] children = talkTransform.GetComponentsInChildren<Transform>();
	    foreach (Transform child in children)
	    {
	        if (child.name.Equals("DialogBox"))
			{
	            UILabel label = child.GetComponentInChildren<UILabel>();
				label.text = strText;
				
				ResizeBubbleFix(talkTransform);
            }
        }				
		talkTransform.GetComponent<Talk_Bubble>().ShowDialogAniSkippable(_time);        
        isAction = true;		
	}
	
	/// <summary>
	/// Resizes the bubble's nine pieces to fit the label text. Width comes from the label's
	/// relativeSize and height from the line count. The right column and top row are moved by the
	/// size differences.
	/// </summary>
	private void ResizeBubbleFix(Transform talkBubble)
	{
		Transform[] children = talkBubble.GetComponentsInChildren<Transform>();
		
		//Lamp Bubble Type
		float fUp_R_X = 26.66666f;
		float fUp_R_Y = 26.666668f;
		
		float fConst = 13.3333f;
		
		
		float fMidWidth = 0.0f;
		float fMidHeight = 0.0f;
		
		float fWidthVal = 0.0f;
		float fHeightVal = 0.0f;
		
		UILabel label = talkBubble.GetComponentInChildren<UILabel>();
		// Label scale is reset on every call, so the repeated calls from ShowDialog's line loop do
		// not compound it.
		label.transform.localScale = new Vector3(5.5f, 5.5f, 1);
		
		//Lamp Bubble Type
		string[] strArr = label.text.Split("\\n"[0]);
		// The separator is the first character of "\\n", which is a backslash. The line count is
		// the number of backslash-separated segments. Split always returns at least one element,
		// so the count is between 1 and 4 after the cap.
		label.maxLineCount = strArr.Length;
		if (label.maxLineCount > 4) label.maxLineCount = 4;
		// One unit of piece scale per three units of label width. Example: relativeSize.x 6 gives
		// fMidWidth 2.
		fMidWidth = label.relativeSize.x/3.0f;
		
		label.text.Trim();
		
		//Lamp Bubble Type
		if (actor.Equals("Lamp"))
		{
			
			// For the Lamp, each line count from 1 to 4 sets a middle-row height scale and a label
			// offset. Any actor other than Lamp or Anne leaves fMidHeight at 0.
			switch (label.maxLineCount)
			{
				case 1:
					fMidHeight = 0.1f;
					label.transform.localPosition = new Vector3(4, 16, 7);
					break;
				case 2:
					fMidHeight = 0.3f;
					label.transform.localPosition = new Vector3(5f, 17.5f, 7f);
					break;
				case 3:
					fMidHeight = 0.58f;
					label.transform.localPosition = new Vector3(6, 19f, 7f);
					break;
				case 4:
					fMidHeight = 0.98f;
					label.transform.localPosition = new Vector3(6f, 21.5f, 7f);
					break;
			}
		}
		else if (actor.Equals("Anne"))
		{
			switch (label.maxLineCount)
			{
				case 1:
					fMidHeight = 0.1f;
					label.transform.localPosition = new Vector3(5f, 15f, -7f);
					break;
				case 2:
					fMidHeight = 0.05f;
					label.transform.localPosition = new Vector3(6f, 15f, -7f);
					break;
				case 3:
					fMidHeight = 0.582f;
					label.transform.localPosition = new Vector3(7f, 18f, -7f);
					break;
				case 4:
					fMidHeight = 0.98f;
					label.transform.localPosition = new Vector3(7f, 21f, -7f);
					break;
			}
			
			//방향에 따른 글씨 위치 조정
			Talk_Bubble.BubblePosSide b_side = talkBubble.GetComponent<Talk_Bubble>().GetBubblePosSide();
			
			// Adds an extra label offset depending on which side the bubble opened on. RIGHTUP
			// adds nothing.
			switch (b_side)
			{
				case Talk_Bubble.BubblePosSide.RIGHTUP:
					label.transform.localPosition += new Vector3(0,0,0);
					break;
				case Talk_Bubble.BubblePosSide.RIGHTDOWN:
					label.transform.localPosition += new Vector3(2,1,0);
					break;
				case Talk_Bubble.BubblePosSide.LEFTUP:
					label.transform.localPosition += new Vector3(5,0,0);
					break;
				case Talk_Bubble.BubblePosSide.LEFTDOWN:
					label.transform.localPosition += new Vector3(5,1,0);
					break;
			}
		}
		
		// Size growth beyond one unit. Example: fMidWidth 2 gives 13.3333 × 2 − 13.3333 = 13.3333,
		// and the right column moves from 26.67 to about 40. For Lamp with 3 lines, fHeightVal =
		// 13.3333 × 0.58 − 13.3333 ≈ −5.6.
		fWidthVal = fConst * fMidWidth - fConst;
		fHeightVal = fConst * fMidHeight - fConst;
		
		
		// Children are matched by name. The middle pieces are scaled, and the right and top pieces
		// are first reset to the base offsets and then shifted, so repeated calls do not
		// accumulate offsets.
		foreach (Transform child in children)
	    {
	        switch (child.name)
	        {
	            // Inside the foreach, continue skips to the next child. The bottom-left corner
	            // anchors the layout and is never changed.
	            case "down_l":
					continue;
	            case "down_mid":
	                child.localScale = new Vector3(fMidWidth, 1, 1);
	                break;
	            case "down_r":
					child.localPosition = new Vector3(fUp_R_X, child.localPosition.y, child.localPosition.z);
					child.localScale = new Vector3(1, 1, 1);
					child.localPosition += new Vector3(fWidthVal, 0, 0);
	                break;
	            case "mid_l":
	                // Height is stretched along local z, which the layout treats as the bubble's
	                // vertical axis.
	                child.localScale = new Vector3(1, 1, fMidHeight);
	                break;
	            case "mid_mid":
	                child.localScale = new Vector3(fMidWidth, 1, fMidHeight);
	                break;
	            case "mid_r":
					child.localPosition = new Vector3(fUp_R_X, child.localPosition.y, child.localPosition.z);
					child.localScale = new Vector3(1, 1, fMidHeight);
					child.localPosition += new Vector3(fWidthVal, 0, 0);
	                break;
	            case "up_l":
					child.localPosition = new Vector3(child.localPosition.x, fUp_R_Y, child.localPosition.z);
					child.localPosition += new Vector3(0, fHeightVal, 0);
	                break;
	            case "up_mid":
					child.localPosition = new Vector3(child.localPosition.x, fUp_R_Y, child.localPosition.z);
	                child.localScale = new Vector3(fMidWidth, 1, 1);
					child.localPosition += new Vector3(0, fHeightVal, 0);
	                break;
	            case "up_r":
	                child.localPosition = new Vector3(fUp_R_X, fUp_R_Y, child.localPosition.z);
					child.localPosition += new Vector3(fWidthVal, fHeightVal, 0);
	                break;
	        }
	    }
	}
	
	/// <summary>
	/// Plays _aniType on the actor's child Animation. With loop &gt;= 0 it finishes after loop
	/// plays have been started. With a negative loop it keeps the clip going and finishes on the
	/// frame the left mouse button is released.
	/// </summary>
	public void ShowAnimation(string _actor, string _aniType, int loop = -1)
    {	
		GameContext ctx = GameContext.GetInstance;
			
		Character character = ctx.stage.mainCharacter;
		GameObject actorObj = null;
		
		switch (_actor)
        {
            case "Anne":
                if (character == null) return;
                actorObj = character.gameObject;
                break;
            
            case "Lamp":
                actorObj = GameObject.Find("gears_lamp_ani");
                break;
				
			default:
                actorObj = GameObject.Find(_actor);
                break;
        }
		
        if (actorObj == null) return;
		
		Animation anim = actorObj.GetComponentInChildren<Animation>();

        // Example: loop 2 starts a play on the first call (loopCount becomes 1). It waits while
        // that clip plays, then starts the second and sets isAction in the same call. With loop 0
        // nothing plays and isAction is set at once.
        loopState = loop;
		
        if (loopState >= 0) //idle loop가 가능할경우 loop까지 재생하도록 검사하는 부분 + anne browse
        {
			// A new play starts only when the clip is not already running. Calls made during
			// playback therefore do not count.
			if (loopCount < loopState)
			{
				if (anim.GetComponent<Animation>().IsPlaying(_aniType) == false)
				{
					if (_actor.Equals("Anne"))
					{
						// When Anne is idle, "browse" only raises ctx.AnnBrowse instead of playing
						// a clip. Other clips cross-fade in immediately.
						if ( anim.GetComponent<Animation>().IsPlaying("idle") || anim.GetComponent<Animation>().IsPlaying("idle_shake") )
						{
							if( _aniType.Equals("browse") ) //블랙홀, 발광은 anne browse에서 나타나는 연출입니다.
							{
								ctx.AnnBrowse = true;
							}
							else //Anne대사 모션 - 블랙홀, 발광을 제외한 모션입니다.
							{
								anim.GetComponent<Animation>().Rewind(_aniType);
								anim.GetComponent<Animation>().CrossFade(_aniType);
							}
						}
						else
						{
							anim.GetComponent<Animation>().Rewind(_aniType);
							// Anne is busy with a non-idle clip, so the new clip is queued to
							// start after it.
							anim.GetComponent<Animation>().CrossFadeQueued(_aniType);
						}
					}
					else
					{
						anim.GetComponent<Animation>().Rewind(_aniType);
						anim.GetComponent<Animation>().CrossFade(_aniType);
						// Non-Anne actors return to idle after the clip. The talk, laugh and dance
						// sounds play for any non-Anne actor that uses those clip names.
						anim.GetComponent<Animation>().CrossFadeQueued("idle");
						
						//for lamp - ann Say - sound on off
						switch (_aniType)
						{
							case "talk":
								ctx.Audio.PlaySound("snd_Lamp_talk");
								break;
							case "laugh":
								ctx.Audio.PlaySound("snd_Lamp_laugh");
								break;
							case "dance":
								ctx.Audio.PlaySound("snd_Lamp_dance");
								break;
						}
					}
					
					loopCount++;
				}
			}

			if (loopCount >= loopState)
			{
				isAction = true;
				return;
			}
		}
		else
	    {
			if (anim.GetComponent<Animation>().IsPlaying(_aniType) == false)
			{				
				if ( anim.GetComponent<Animation>().IsPlaying("idle") || anim.GetComponent<Animation>().IsPlaying("idle_shake") )
				{
					anim.GetComponent<Animation>().Rewind(_aniType);
					anim.GetComponent<Animation>().CrossFade(_aniType);
				}
				else
				{
					anim.GetComponent<Animation>().Rewind(_aniType);
					anim.GetComponent<Animation>().CrossFadeQueued(_aniType);
				}
			}
		
			if (Input.GetMouseButtonUp(0))
				isAction = true;
        }
    }
	
	/// <summary>
	/// Finds the _objType object in the event room, computes a pointer position above it, and marks
	/// a target as selected. If the player is already in that room, the step finishes at once.
	/// </summary>
	public void TargetFinger(string _objType)
	{
		RoomManager rManager = RoomManager.GetInstance;
		targetRoom = rManager.GetEventRoom(targetRoomID);
		
		Room currentRoom = rManager.GetFocusRoom();
		RoomObject[] objList = targetRoom.GetComponentsInChildren<RoomObject>();
		
		RoomObject obj = null;
		Vector3 v3PlusPos = Vector3.zero;
		
		// The last matching object wins, but the y offset is added once per match. Two phones give
		// 19 instead of 9.5. Unlisted types leave obj null.
		foreach (RoomObject _obj in objList)
		{
			switch (_objType)
			{
				case "Phone":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Phone)
					{
						obj = _obj;
						v3PlusPos.y += 9.5f;
					}
					break;
					
				case "Closet":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Closet)
					{
						obj = _obj;
						v3PlusPos.y += 20f;
					}
					break;
					
				case "Ladder":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Ladder)
					{
						obj = _obj;
					}
					break;
					
				case "Mirror":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Mirror)
					{
						obj = _obj;
						v3PlusPos.y += 20f;
					}
					break;
					
				case "Magnetic":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Magnetic)
					{
						obj = _obj;
						v3PlusPos.y += 15f;
					}
					break;
					
				case "Bomb":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Bomb)
					{
						obj = _obj;
					}
					break;
					
				case "Ventilator_Switch":
					if (_obj.GetObjectType() == RoomObject.ObjectType.VentilatorSwitch)
					{
						obj = _obj;
						v3PlusPos.y += 15f;
					}
					break;
					
				case "Ventilator":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Ventilator)
					{
						obj = _obj;
						v3PlusPos.y += 20f;
					}
					break;
					
				case "Compass":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Compass)
					{
						obj = _obj;
						v3PlusPos.y += 20f;
					}
					break;
				
				case "Key":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Key)
					{
						obj = _obj;
						v3PlusPos.y += 5f;
					}
					break;
					
				case "Exit":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Exit)
					{
						obj = _obj;
						v3PlusPos.y += 20f;
					}
					break;
			}
		}
	
		// No match ends the call, leaving isAction and isTargetSelected unchanged.
		if (obj == null) return;
		Camera camList = GameObject.Find("UI").GetComponentInChildren<Camera>();
		// World position goes to main-camera screen space, then back to world space through the UI
		// camera. This gives the object's location in UI coordinates.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(obj.transform.position);
		Vector3 hPos = camList.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
		hPos += v3PlusPos;
		hPos.z = 10f;
		
		isTargetSelected = true;

		// Already viewing the target room: the finger is not needed, so the step completes with no
		// target selected.
		if (currentRoom == targetRoom)
		{
			isAction = true;
			isTargetSelected = false;
		}
	}

	/// <summary>
	/// Ends a TargetFinger step from outside by clearing the selection and marking the action done.
	/// </summary>
	public void RemoveFinger()
	{
		isAction = true;
		isTargetSelected = false;
	}

	/// <summary>
	/// Besides hiding the bubble, clears TargetFinger's counterpart flag TalkBubbleOnOff, which the
	/// Ann/Lamp dialog calls check before showing.
	/// </summary>
	public void HideDialog()
	{
		Talk_Bubble talkBubble = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();
		talkBubble.HideDialog();
		GameContext.GetInstance.TalkBubbleOnOff = false;
		isAction = true;
	}
	
	/// <summary>
	/// Only resolves targetRoom when it is still unset. No glow state is changed here.
	/// </summary>
	public void HideObjectGlow(string _objType)
	{
		RoomManager rManager = RoomManager.GetInstance;
		
	    if (targetRoom == null)
			targetRoom = rManager.GetEventRoom(targetRoomID); 
	}
	
	/// <summary>
	/// Stops particle emission on every highlightplane under the Lamp object. Renderers are left
	/// on.
	/// </summary>
	public void HideLampGlow(string _objType)
	{
		GameObject lampObj = GameObject.Find("gears_lamp_ani");
		Transform[] childList = lampObj.GetComponentsInChildren<Transform>();
		Transform child;
		
		foreach (Transform _child in childList)
		{
			if (_child.name.EndsWith("highlightplane"))
			{
				child = _child;
				if (child.GetComponent<ParticleSystem>() != null)
					child.GetComponent<ParticleSystem>().enableEmission = false;
			}
		}
	}
	
	/// <summary>
	/// Shows a highlight for _objType, with the helper UI's visibility deciding whether any glow is
	/// shown, and ends the step by timeout, player action or room movement. It is meant to be
	/// called repeatedly: every call re-applies the glow and adds Time.deltaTime to time.
	/// </summary>
	public void ObjectGlow(string _objType)
	{
		GameContext ctx = GameContext.GetInstance;
		RoomManager rManager = RoomManager.GetInstance;
		Room currentRoom = rManager.GetFocusRoom();
		
	    // Resolved once and cached, so a targetRoomID change after the first call is ignored.
	    if (targetRoom == null)
			targetRoom = rManager.GetEventRoom(targetRoomID); 
			
		RoomObject[] objList = targetRoom.GetComponentsInChildren<RoomObject>();
		
		RoomObject obj = null;
		
		// Room-object types here exclude Ladder and Key, unlike TargetFinger. Marionette, Arrow,
		// DollParts and Lamp are handled after the loop.
		foreach (RoomObject _obj in objList)
		{
			switch (_objType)
			{
				case "Phone":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Phone)
					{
						obj = _obj;
					}
					break;
					
				case "Closet":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Closet)
					{
						obj = _obj;
					}
					break;
					
				case "Mirror":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Mirror)
					{
						obj = _obj;
					}
					break;
					
				case "Magnetic":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Magnetic)
					{
						obj = _obj;
					}
					break;
					
				case "Bomb":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Bomb)
					{
						obj = _obj;
					}
					break;
					
				case "Ventilator_Switch":
					if (_obj.GetObjectType() == RoomObject.ObjectType.VentilatorSwitch)
					{
						obj = _obj;
					}
					break;
					
				case "Ventilator":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Ventilator)
					{
						obj = _obj;
					}
					break;
					
				case "Compass":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Compass)
					{
						obj = _obj;
					}
					break;
					
				case "Exit":
					if (_obj.GetObjectType() == RoomObject.ObjectType.Exit)
					{
						obj = _obj;
					}
					break;
			}
		}
		
		GameObject glowObj = null;
		
		GameObject[] marionetteList = new GameObject[6];
		
		GameObject[] lampList = new GameObject[6];
		for (int i = 0; i < lampList.Length; i++)
		{
			lampList[i] = null;
		}
		
		bool arrowOn = false;
		
		// Only one source is filled per call: glowObj for Marionette or Lamp, marionetteList for
		// DollParts, or lampList for arrows.
		if (_objType.Equals("Marionette"))
		{
			glowObj = GameObject.Find("marionette(Clone)");
		}
		else if (_objType.Equals("Arrow"))
		{
			Room room = rManager.GetFocusRoom();
			
			// Slots 0 to 3 hold the active move arrows and slots 4 and 5 the active rotate arrows.
			// Any active arrow sets arrowOn.
			if (room.roomArrow.ArrowMove[0].activeSelf) //Up
			{
				lampList[0] = room.roomArrow.ArrowMove[0];
				arrowOn = true;
			}
						
			if (room.roomArrow.ArrowMove[1].activeSelf) //Down
			{
				lampList[1] = room.roomArrow.ArrowMove[1];
				arrowOn = true;
			}
			
			if (room.roomArrow.ArrowMove[2].activeSelf) //Left
			{
				lampList[2] = room.roomArrow.ArrowMove[2];
				arrowOn = true;
			}			
			
			if (room.roomArrow.ArrowMove[3].activeSelf) //Right
			{
				lampList[3] = room.roomArrow.ArrowMove[3];
				arrowOn = true;
			}
			
			if (room.roomArrow.ArrowRotate[0].activeSelf) //Left
			{
				lampList[4] = room.roomArrow.ArrowRotate[0];
				arrowOn = true;
			}
			
			if (room.roomArrow.ArrowRotate[1].activeSelf) //Right
			{
				lampList[5] = room.roomArrow.ArrowRotate[1];
				arrowOn = true;
			}
		}
		else if (_objType.StartsWith("DollParts"))
		{
			marionetteList[0] = GameObject.Find("woodenDoll(Clone)");
			marionetteList[1] = GameObject.Find("woodenDollArmLeft(Clone)");
			marionetteList[2] = GameObject.Find("woodenDollArmRight(Clone)");
			marionetteList[3] = GameObject.Find("woodenDollHead(Clone)");
			marionetteList[4] = GameObject.Find("woodenDollLegLeft(Clone)");
			marionetteList[5] = GameObject.Find("woodenDollLegRight(Clone)");
		}
		else if (_objType.Equals("Lamp"))
		{
			glowObj = GameObject.Find("gears_lamp_ani");
		}
		
		//------------------------------------------------

		HighlightPlane highlightPlane = null;
		
		// Room objects glow through HighlightPlane. While the help view is open, the glow is
		// turned off instead.
		if (obj != null)
		{
			highlightPlane = obj.GetComponentInChildren<HighlightPlane>();
			
			if (highlightPlane != null)
			{
				// Each call re-reads the help-view state, so opening or closing help switches the
				// glow on the next call.
				if (inGameUI.GetHelpViewState())
				{
					highlightPlane.SetGlowHighlight(false);
				}
				else
				{
					highlightPlane.SetGlowHighlight(true);
				}
			}
		}
		
		//------------------------------------------------
		
		Transform highlightTransform = null;
		
		// Every child whose name ends in highlightplane toggles both its renderer and any particle
		// emission.
		if (glowObj != null)
		{
			Transform[] childList = glowObj.GetComponentsInChildren<Transform>();

			foreach (Transform child in childList)
			{
				if (child.name.EndsWith("highlightplane"))
				{
					highlightTransform = child;
					
					if (inGameUI.GetHelpViewState())
					{					
						highlightTransform.GetComponent<Renderer>().enabled = false;
						if (highlightTransform.GetComponent<ParticleSystem>() != null)
							highlightTransform.GetComponent<ParticleSystem>().enableEmission = false;
					}
					else
					{
						highlightTransform.GetComponent<Renderer>().enabled = true;
						if (highlightTransform.GetComponent<ParticleSystem>() != null)
							highlightTransform.GetComponent<ParticleSystem>().enableEmission = true;
					}
				}
			}
		}
		
		//------------------------------------------------
		
		Transform[] highlightTransformArr = new Transform[6];
			
		// Only marionetteList[0] gates this block. The loop then skips any absent slot.
		if (marionetteList[0] != null)
		{
			// One highlight transform is kept per doll slot, so the timeout code below can switch
			// them off later.
			for (int i = 0; i < 6; i++)
			{
				if (marionetteList[i] == null) continue;
				Transform[] childList = marionetteList[i].GetComponentsInChildren<Transform>();

				foreach (Transform child in childList)
				{
					if (child.name.EndsWith("highlightplane"))
					{
						highlightTransformArr[i] = child;

						if (inGameUI.GetHelpViewState())
						{					
							highlightTransformArr[i].GetComponent<Renderer>().enabled = false;
						}
						else
						{
							highlightTransformArr[i].GetComponent<Renderer>().enabled = true;
						}
					}
				}
			}
		}
		
		//------------------------------------------------
		
		Transform[] lampTransformArr = new Transform[8];
		// arri is incremented before each store, so slot 0 stays empty and found planes fill slots
		// 1 to 7.
		int arri = 0;
		for (int i = 0; i < 8; i++)
		{
			lampTransformArr[i] = null;
		}
        if (arrowOn)
			{
                // Only the four move-arrow slots are highlighted. Rotate arrows in slots 4 and 5
                // only count toward arrowOn.
                for (int i = 0; i < 4; i++)
                {
			        if(lampList[i] != null)
			        {
			            Transform[] childList = lampList[i].GetComponentsInChildren<Transform>();

			        	foreach (Transform child in childList)
			        	{
			        		if (child.name.EndsWith("highlightplane"))
			        		{
			                    arri++;
			                    lampTransformArr[arri] = child;

			                    if (inGameUI.GetHelpViewState())
			                    {
			                         lampTransformArr[arri].GetComponent<Renderer>().enabled = false;
			                    }
			                    else
			                    {
			                         lampTransformArr[arri].GetComponent<Renderer>().enabled = true;
			                    }
			        		}
			        	}
			        }
                }
			}
		//------------------------------------------------

		time += Time.deltaTime;
		
		//highlight 5초 후에 사라지게 함
		if (time >= 5.0f)
		{
			// Reached once time reaches 5 seconds. The room-object glow ends, and doll glows are
			// switched off only while EventOnOff is set. EventOnOff is always cleared.
			isAction = true;
			
			if(highlightPlane != null)
				highlightPlane.SetGlowHighlight(false);
			
			if(marionetteList[0] != null)
			{
				if (ctx.EventOnOff == true)
				{
					foreach (Transform _transform in highlightTransformArr)
					{
						if (_transform != null)
							_transform.GetComponent<Renderer>().enabled = false;
					}
				}
			}
				
			ctx.EventOnOff = false;
		}
		else if (currentRoom == targetRoom)
		{
			// In the target room, the glow ends early: when Anne enters one of the listed
			// interaction states, or when the event, bomb or room-rotate flags are set.
			Character character = ctx.stage.mainCharacter;
	
			if (character.State == CharacterState.CallPutUp
                || character.State == CharacterState.ClosetEnter
                || character.State == CharacterState.Ventilation
                || character.State == CharacterState.Magnetic
                || character.State == CharacterState.Exit
                || ctx.EventOnOff == true
                || ctx.AnnBombUse // 타겟룸은 회전했으나 애니버튼을 눌러서 하이라이트 강제종료되는 증상 해결
                || ctx.AnnRotateRoom
                )
			{
				isAction = true;
				
				//highlight 종료
				if(highlightPlane != null)
					highlightPlane.SetGlowHighlight(false);
	
				ctx.EventOnOff = false;
			}
		}
		else
        {
			// in case no observe target
			if( marionetteList[0] != null )
			{
				// Not in the target room: DollParts glows end as soon as EventOnOff is set. Every
				// path through this else clears EventOnOff.
				if( ctx.EventOnOff == true )
				{
					isAction = true;
				
					foreach( Transform _transform in highlightTransformArr )
					{
						if (_transform != null)
							_transform.GetComponent<Renderer>().enabled = false;
					}
				}
				
				ctx.EventOnOff = false;
			}
			else
			{
				ctx.EventOnOff = false;
			}
		}
		
		//시간이 지나거나 방회전했을 때
		if( time > 5.0f
            || rManager.GetFocusRoom().isMove   // 해당 조건이 act Action: Marionette ObserveDollPartsStart를 무시합니다. - 7층
            || rManager.GetFocusRoom().isRotate // 해당 조건이 act Action: Marionette ObserveDollPartsStart를 무시합니다. - 17층
            )
		{
			// Arrow glows end on timeout or while the focus room moves or rotates. Only this path
			// resets time to zero.
			if(arrowOn)
			{
				isAction = true;
				foreach (Transform _transform in lampTransformArr)
				{
					if(_transform != null)
						_transform.GetComponent<Renderer>().enabled = false;
				}
				time = 0.0f;
                arrowOn = false;
				ctx.EventOnOff = false;
			}
		}
	}
		
	/// <summary>
	/// Lazily finds FXFactory and caches it. While the object is missing, every access searches
	/// again and returns null.
	/// </summary>
	protected FXFactory fxFactory
	{
		get
		{
			if(_fxFactory == null)
			{
				GameObject fxFactory = GameObject.Find("FXFactory");
				if(fxFactory != null)
				{
					_fxFactory = fxFactory.GetComponent<FXFactory>();
				}
			}
			return _fxFactory;
		}
	}
	private FXFactory _fxFactory;
}
