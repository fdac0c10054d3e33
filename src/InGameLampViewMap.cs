/*
 * Lets the player hold a lamp to view the map. A mouse press on a collider tagged UI_Lamp or the
 * gamepad left trigger shows the map, and releasing either one hides it. Input is ignored and the
 * map hidden while no game is running, the game is paused, or the main character is exiting,
 * cleared or dead. In the MapTest scene _ViewMap does the work; elsewhere the InGameUI on the Gear
 * object does. _ViewMap switches the lamp animation and shader, hides walls, objects and two
 * overlay UIs, and swaps the backgrounds of exit rooms.
 */
using UnityEngine;

public class InGameLampViewMap : MonoBehaviour
{
    Camera m_UICamera = null;
    InGameUI m_InGameUI = null;
	
	GameObject m_objXBoxGuideLampLT = null;
	
	public bool m_bIsShowMap = false;

	Animation m_animationLamp = null;
	
	GameContext gc ;
    public MeshRenderer lampHighlight;
	
    void Awake()
    {
        m_UICamera = FindObjectOfType<UICamera>().GetComponent<Camera>();
        m_InGameUI = GameObject.Find("Gear").GetComponent<InGameUI>();
		
		m_objXBoxGuideLampLT = GameObject.Find("XBoxGuide_LampLT");
		
		if(m_objXBoxGuideLampLT != null)
		{
			m_objXBoxGuideLampLT.SetActive(false);
		}

		m_animationLamp = gameObject.transform.parent.GetComponent<Animation>();

		gc = GameContext.GetInstance;
    }

	// Update is called once per frame
	void Update()
	{			
		if(gc.stage == null)
			return;
		if(gc.stage.mainCharacter == null)
			return;
		
		if(gc.isGameStart == false || gc.IsPause || gc.stage.mainCharacter.State == CharacterState.Exit || gc.stage.mainCharacter.State == CharacterState.Clear ||
			gc.stage.mainCharacter.State == CharacterState.Dead || gc.stage.mainCharacter.State == CharacterState.Die)
		{
			_ShowMap(false);
			_ShowLampXBoxGuide(false);
			
			return;
		}

        RaycastHit hitInfo;

		if (m_UICamera != null)
		{       
			// Casts a ray from the UI camera through the mouse position, and only a press on this
			// frame opens the map. Any left-button release below closes it, wherever the press
			// began.
			if (Physics.Raycast(m_UICamera.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity))
			{
				if (hitInfo.collider.tag == "UI_Lamp")
				{
					if (Input.GetMouseButtonDown(0) == true)
					{
                        lampHighlight.enabled = true;
						_ShowMap(true);
					}
				}
			}
		}

		if (Input.GetMouseButtonUp(0) == true)
		{
            lampHighlight.enabled = false;
			_ShowMap(false);
		}	               

		if(GameContext.GetInstance.IsGamePadConnected)
		{
			if(XBoxController.GetInstance.IsKeyDown_LeftTrigger() == true)
			{
				_ShowMap(true);
			}else if(XBoxController.GetInstance.IsKeyUp_LeftTrigger() == true)
			{
				_ShowMap(false);
			}
		}

        _ShowLampXBoxGuide(GameContext.GetInstance.IsGamePadConnected);
	}

    private void _ShowMap(bool bIsShow)
    {
        if (Application.loadedLevelName == ("MapTest"))
        {
            _ViewMap(bIsShow);
            return;
        }

        if (m_InGameUI != null)
        {
            m_InGameUI.ViewMap(bIsShow);
        }
    }

	void _ViewMap(bool bIsShow)
	{
	    // Repeated calls with the same state do nothing, so the per-frame hide calls don't restart
	    // the animations.
	    if (bIsShow == m_bIsShowMap)
			return;
			
		Character mainChar = GameContext.GetInstance.stage.mainCharacter;
		
		RoomManager rm = RoomManager.GetInstance;

		if(bIsShow)
		{			
			 // The start clip is rewound and played only if the stay loop is not already running;
			 // the stay clip is queued after it either way.
			 if(m_animationLamp.IsPlaying("illuminate_stay") == false)
			 {
				m_animationLamp.Rewind("illuminate_start");
				m_animationLamp.CrossFade("illuminate_start");
				mainChar.LampShaderChange(true);
			 }
	   		 m_animationLamp.CrossFadeQueued("illuminate_stay");
		}
		else
		{
	    	m_animationLamp.CrossFade("idle");
		    mainChar.LampShaderChange(false);
		}

		mainChar.StopMove();
	
		// Only these states get the rotation reset and the lamp animation; in any other state the
		// character is only stopped.
		if (mainChar.State == CharacterState.Normal || mainChar.State == CharacterState.UseLamp || 
			mainChar.State == CharacterState.Browse || mainChar.State == CharacterState.Stop||
			mainChar.State == CharacterState.LadderMiss)
		{
			mainChar.transform.rotation = Quaternion.identity;
			mainChar.SetLampAnimation(bIsShow);	
		}

		InappBomb.HideOnOff(!bIsShow);	
		CellPhone.HideOnOff(!bIsShow);		
			
		foreach (Room room in rm._pool.Values)
		{
			room.WallAndObjectHidden(!bIsShow);
			Transform[] tfarry = room.GetComponentsInChildren<Transform>();
			
			room.gameHint.SetGuideBG(bIsShow, new POINT(room.positionX, room.positionY), room.goalPoint);
			
			foreach (Transform tf in tfarry)
			{
				// Rooms that contain an exit get their backgrounds swapped: while the map shows,
				// room_bg is on and room_bg_exit is off, and the reverse when it is hidden. Only
				// the first exit match in each room is handled.
				if (tf.name.Equals("Obj_Exit(Clone)"))
				{
					Transform[] arrayObject;
					arrayObject = room.transform.GetChild(0).GetComponentsInChildren<Transform>();
					
					foreach (Transform tf1 in arrayObject)
					{
						if(bIsShow)
						{
							if (tf1.name.Equals ("room_bg"))
							{				
								tf1.GetComponent<Renderer>().enabled = true;
							}
							else if (tf1.name.Equals ("room_bg_exit"))
							{
								tf1.GetComponent<Renderer>().enabled = false;
							}	
						}
						else
						{
							if (tf1.name.Equals ("room_bg"))
							{				
								tf1.GetComponent<Renderer>().enabled = false;
							}
							else if (tf1.name.Equals ("room_bg_exit"))
							{
								tf1.GetComponent<Renderer>().enabled = true;
							}	
							
						}
					}

					break;
				}
			}
		}

        m_bIsShowMap = bIsShow;
	}
	
	void _ShowLampXBoxGuide(bool bIsShow)
	{
		if(m_objXBoxGuideLampLT != null)
		{
			m_objXBoxGuideLampLT.SetActive(bIsShow);
		}
	}
}
