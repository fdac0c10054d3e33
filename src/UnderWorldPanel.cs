/*
 * Drives the underworld level-select screen. On show it raises the global theme level by 4, builds
 * a mansion backdrop and twelve doors from saved progress, teleports the hero to the first door
 * and zooms the camera. On hide it lowers the theme level again and hands control back to the
 * theme panel. While the global underworld flag is set, Update handles mouse hover and clicks by
 * raycasting onto the touchObject layer, and gamepad moves over a grid of four rows of three
 * doors. Picking an unlocked door stores theme and stage in the shared game context, teleports the
 * hero there, fades screen and music out, and loads the theme scene with the gameplay scene added.
 * Door object names of the form T, two theme digits, S, two level digits carry the selection from
 * the scene back into code.
 */
using UnityEngine;
using System.Collections;

//========================================================================================
public class UnderWorldPanel : MonoBehaviour 
{
	GameObject				m_objPanel												= null;
	GameObject				m_objXBoxPanel											= null;

	UnderWorldThemeMansion	m_UnderWorldTheme										= null;
	/// <summary>
	/// Indexed directly by level number. Only slots 1 to 12 are ever filled, and every loop over
	/// the array skips null slots.
	/// </summary>
	UnderWorldDoor[]		m_Doors													= new UnderWorldDoor[25];

	Vector3					m_vCameraPosOrigin										= Vector3.zero;
	Vector3					m_vCameraPosMoveIn										= Vector3.zero;

	UnderWorldAnn			m_Ann													= null;

	CostumeInfoPanel		m_CostumeInfoPanel										= null;

	/// <summary>
	/// Gamepad focus as a level number from 1 to 12. It starts at 1 and keeps its value when the
	/// panel is shown again.
	/// </summary>
	int						m_nFocusLevel											= 1;

	GameContext 			GC;
	ControlUIPanel 			cUIPanel;

	//=====================================================================================
	void Awake()
	{
		Initialize();
	}

	//=====================================================================================
	void Initialize()
	{
		// Initialize runs from Awake, so the panel object, its XBox_HelpPanel child and the
		// ControlUIPanels object must already exist in the scene.
		m_objPanel							= GameObject.Find ("LevelSelectUnderWorldPanel");
		m_vCameraPosOrigin					= Camera.main.transform.position;
		m_vCameraPosMoveIn					= new Vector3 (m_vCameraPosOrigin.x, m_vCameraPosOrigin.y - 600.0f, m_vCameraPosOrigin.z);
		GameObject objCostumeInfoPanel		= GameObject.Find ("CostumeInfoPanel");

		if (objCostumeInfoPanel != null) 
		{
			m_CostumeInfoPanel				= objCostumeInfoPanel.GetComponent<CostumeInfoPanel> ();
		}

		m_objXBoxPanel						= m_objPanel.transform.Find ("XBox_HelpPanel").gameObject;
		m_objXBoxPanel.SetActive (false);

		GC 									= GameContext.GetInstance;
		cUIPanel 							= GameObject.Find ("ControlUIPanels").GetComponent<ControlUIPanel> ();		
	}

	//=====================================================================================
	void Update()
	{
		GameContext GC						= GameContext.GetInstance;
		// Input is handled only while the underworld flag is set and no warning notice is open.
		// The help panel follows the gamepad connection state every frame, before the notice
		// check.
		if( !GC.IsUnderWorld )
			return;
		

		m_objXBoxPanel.SetActive( GC.IsGamePadConnected );
		if( cUIPanel.UnderworldWarningNotice.activeSelf )
			return;


		UpdateInput_MouseMove();
		UpdateInput_MouseClick();

		UpdateInput_XBoxController();
	}

	//=====================================================================================
	public void OnShow()
	{
		MoveInUnderWorldPanel();	
	}

	//=====================================================================================
	public void OnHide()
	{
		if( m_CostumeInfoPanel != null )
		{
			m_CostumeInfoPanel.OnHide();
		}

		// Stopping coroutines first cancels a move-in still waiting out its one-second delay, so
		// its second half cannot run after the move-out starts.
		StopAllCoroutines();
		MoveOutUnderWorldPanel();
	}

	//=====================================================================================
	void MoveInUnderWorldPanel()
	{
		StartCoroutine( UnderWorldPanelMoveInProcess() );
	}

	//=====================================================================================
	void MoveAnn( int nLevel )
	{
		// nLevel indexes m_Doors directly, so it must lie in 0 to 24. An empty slot makes the call
		// do nothing.
		UnderWorldDoor door			= m_Doors[ nLevel ];
		if( door == null )
			return;


		// The first call creates the hero at x = -200 with scale 1.2. Later calls destroy and
		// recreate it, so each teleport starts from a new character.
		if( m_Ann == null )
		{
			m_Ann					= new UnderWorldAnn();
			m_Ann.OnInitialize( new Vector3( -200.0f, 0.0f ), new Vector3( 1.2f, 1.2f, 1.2f ) );
		}
		else
		{
			m_Ann.OnReset();
		}

		m_Ann.OnMove( door.GetTransform );
	}

	//=====================================================================================
	void InitUnderWorldTheme()
	{
		GameContext GC				= GameContext.GetInstance;
		// The mansion backdrop is created once and reset on later shows before being initialized
		// again.
		if( m_UnderWorldTheme == null )
		{
			m_UnderWorldTheme		= new UnderWorldThemeMansion();
			if( m_UnderWorldTheme == null )
				return;
		}
		else
		{
			m_UnderWorldTheme.OnReset();
		}

		// ThemeLevel has already been raised by 4 here, so theme levels 5 to 8 give 1 to 4. The
		// backdrop is placed at y -550, z 62.
		int nTheme					= GC.ThemeLevel - 4;
		m_UnderWorldTheme.OnInitialize( nTheme, new Vector3( 0.0f, -550.0f, 62.0f ) );
	}

	//=====================================================================================
	void MakeDoors( int nTheme )
	{
		// nTheme is the raised theme level and the prefab name uses it minus 4, so theme level 6
		// loads Theme02_door. If the prefab is missing, existing doors stay as they are.
		int nNewTheme						= nTheme - 4;
		GameObject objDoor					= ( Resources.Load( "Theme" + nNewTheme.ToString("00") + "_door" ) ) as GameObject;
		if( objDoor == null )
			return;


		// Builds twelve doors per theme, resetting and re-instantiating any that already exist.
		// Theme level 6, level 3 yields the name T06S03, which input code later cuts at characters
		// 1-2 and 4-5 to get back theme and level.
		for( int level = 1 ; level <= 12 ; ++level )
		{
			if( m_Doors[ level ] != null )
			{
				m_Doors[ level ].OnReset();
			}
			else
			{
				m_Doors[ level ]	= new UnderWorldDoor();
			}

			m_Doors[ level ].OnInitialize( objDoor, nTheme, level, "T" + nTheme.ToString("00") + "S"+ level.ToString("00"), m_UnderWorldTheme.GetTransform(), GetDoorPosition( nTheme, level ), new Vector3( 0.1f, 0.1f, 1 ) );
		}
	}

	//=====================================================================================
	void UpdateDoors()
	{
		// Golden puzzle count and lock state come from saved data, keyed by the raised theme level
		// and the level number.
		SaveDataManager SDM					= SaveDataManager.GetInstance;

		foreach( UnderWorldDoor door in m_Doors )
		{
			if( door != null )
			{
				int nPuzzleCount			= SDM.GetGoldenPuzzle( door.Theme, door.Level ); 
				bool bIsLock				= SDM.GetLockedStage( door.Theme, door.Level );
				door.Update( nPuzzleCount, bIsLock );
			}
		}
	}

	//=====================================================================================
	IEnumerator UnderWorldPanelMoveInProcess()
	{
		// Order matters. The theme level is raised before the backdrop and doors are built from
		// it, and the doors must exist before UpdateDoors and MoveAnn(1) use them.
		print( "UnderWorldPanelMoveInProcess()" );
		GameContext GC					= GameContext.GetInstance;
		GC.IsUnderWorld					= true;
		// Theme levels 1 to 4 become 5 to 8, the values the costume switches and door code expect.
		// The move-out subtracts 4 again when it finds the theme panel.
		GC.ThemeLevel					+= 4;
		GC.stageLevel					= 1;

		InitUnderWorldTheme();
		MakeDoors( GC.ThemeLevel );
		UpdateDoors();
		MoveAnn( 1 );

		GC.Audio.PlaySound( "snd_MainUI_transform" );
		GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.MediumImpact );
		cUIPanel.mainManion.TurnInnerMansion( GC.ThemeLevel - 1, true );
		cUIPanel.CameraZoom( true, true );
		// The rest runs one second later, after the camera zoom: camera shake, re-enabled buttons
		// and the costume info.
		yield return new WaitForSeconds(1);

		iTween.ShakePosition( Camera.main.gameObject, iTween.Hash( "amount", new Vector3( 0.0f, 5.0f, 0.0f ), "time", 0.3f ) );
		m_objXBoxPanel.SetActive( GC.IsGamePadConnected );
		GC.UIButtonController.SetButtonEnabled( true, false, 0.5f );
		GC.UIButtonController.enabled	= true;
		GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.MediumImpact );

		// Shows the same costume that UnderWorldAnn picks for this theme level.
		switch( GC.ThemeLevel )
		{
			case 5:		m_CostumeInfoPanel.OnInitialize( HeroCostume.HIGHSCHOOLGIRL ); break;
			case 6:		m_CostumeInfoPanel.OnInitialize( HeroCostume.MILITARYGIRL ); break;
			case 7:		m_CostumeInfoPanel.OnInitialize( HeroCostume.ENGINEER ); break;
			case 8:		m_CostumeInfoPanel.OnInitialize( HeroCostume.SCIENTIST ); break;
		}

		m_CostumeInfoPanel.OnShow();

		// When saved data gives warning lock 1 for this underworld theme, the notice opens, and
		// Update ignores all input while it is active.
		if (SaveDataManager.GetInstance.GetUnderworldWarningLock(GC.ThemeLevel - 4) == 1) {
			cUIPanel.OpenUnderworldWarningNotice ();
			yield break;
		}
	}

	//=====================================================================================
	void EnableUnderWorldSoundEffect( bool bIsEnable )
	{
		GameContext GC					= GameContext.GetInstance;
		GC.Audio.SetEnableLowPass( bIsEnable );
		GC.Audio.SetEnableReverb( bIsEnable );
	}

	//=====================================================================================
	void MoveOutUnderWorldPanel()
	{
		StopAllCoroutines();
		StartCoroutine( UnderWorldPanelMoveOutProcess() );
	}

	//=====================================================================================
	IEnumerator UnderWorldPanelMoveOutProcess()
	{
		GameContext GC					= GameContext.GetInstance;
		GameObject objThemePanel		= GameObject.Find( "ThemePanel" );
		// Captured before the subtraction, so the interior turned off is the one the move-in
		// turned on, with index ThemeLevel - 1 of the raised value.
		int pThemeLevel					= GC.ThemeLevel;

		// The theme level is lowered only when the theme panel exists; otherwise the raised value
		// stays in the context.
		if( objThemePanel != null )
		{
			GC.ThemeLevel				-= 4;
			GC.stageLevel				= 1;
		}

		GC.IsUnderWorld					= false;
		m_objXBoxPanel.SetActive( false );
		GC.Audio.PlaySound( "snd_MainUI_transform" );
		GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.LightImpact );
		cUIPanel.CameraZoom( false, true );
		yield return new WaitForSeconds(1);

		iTween.ShakePosition( Camera.main.gameObject, iTween.Hash( "amount", new Vector3( 0.0f, 5.0f, 0.0f ), "time", 0.3f ) );
		GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.MediumImpact );

		if( objThemePanel != null )
		{
			ThemePanel scriptThemePanel	= objThemePanel.GetComponent<ThemePanel>();
			scriptThemePanel.MoveIn();
			scriptThemePanel.OnUpdateThemePanel();

			// The go-underworld button is refreshed a tenth of a second after the theme panel has
			// moved in and updated.
			yield return new WaitForSeconds( 0.1f );

			scriptThemePanel.UpdateGoUnderWorldButton();
		}

		cUIPanel.mainManion.TurnInnerMansion( pThemeLevel - 1, false );
		GC.UIButtonController.SetButtonEnabled( true, false, 0.5f );
	}

	//=====================================================================================
	void UpdateInput_MouseMove()
	{
		Ray ray								= Camera.main.ScreenPointToRay( Input.mousePosition );
		RaycastHit Hit;

		// The raycast reaches 1000 units and hits only the touchObject layer, through a one-bit
		// mask.
		if( Physics.Raycast( ray, out Hit, 1000.0f, 1 << LayerMask.NameToLayer( "touchObject" ) ) )
		{
			// IsEnableSelectLevel parses the name, so any object on this layer whose name starts
			// with T must follow the T##S## pattern for Int32.Parse to succeed. A hovered unlocked
			// door is recorded in prevDoor.
			if( Hit.transform.name.StartsWith( "T" ) )
			{
				if( IsEnableSelectLevel( Hit.transform.name ) )
				{
					foreach( UnderWorldDoor door in m_Doors )
					{
						if( door != null )
						{
							if( door.Name == Hit.transform.name )
							{
								prevDoor		= door;
							}
						}
					}
				}
			}
		}
	}

	UnderWorldDoor prevDoor;

	//=====================================================================================
	void UpdateInput_MouseClick()
	{
		GameContext GC							= GameContext.GetInstance;
		if( !GC.UIButtonController.enabled )
			return;


		// Selection fires when the left button is released, and only while the button controller
		// is enabled; SelectLevelProcess disables it.
		if( Input.GetMouseButtonUp( 0 ) )
		{
			Ray ray								= Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit Hit;

			if( Physics.Raycast( ray, out Hit, 1000.0f, 1 << LayerMask.NameToLayer( "touchObject" ) ) )
			{
				if( Hit.transform.name.StartsWith( "TB" ) || Hit.transform.name.StartsWith( "T" ) )
				{
					if( IsEnableSelectLevel( Hit.transform.name ) )
					{
						// Characters 1-2 hold the theme and 4-5 the level, so T06S03 gives theme
						// 6, level 3. Level 0 is ignored.
						int nSelectTheme			= System.Int32.Parse( Hit.transform.name.Substring( 1, 2 ) );
						int nSelectLevel			= System.Int32.Parse( Hit.transform.name.Substring( 4, 2 ) );
						if( nSelectLevel > 0 )
						{
							OnSelectLevel( nSelectTheme, nSelectLevel );
						}
					}
				}
			}
		}
	}

	//=====================================================================================
	void OnSelectLevel( int nSelectTheme, int nSelectLevel )
	{
		GameContext GC								= GameContext.GetInstance;
		if( !GC.UIButtonController.enabled )
			return;


		// Theme and stage go into the shared context before the coroutine starts. The coroutine
		// saves them as last played and loads the scene.
		GC.ThemeLevel								= nSelectTheme;
		GC.stageLevel								= nSelectLevel;

		StartCoroutine( SelectLevelProcess( nSelectTheme, nSelectLevel) );
	}

	//=====================================================================================
	IEnumerator SelectLevelProcess( int nSelectTheme, int nSelectLevel )
	{
		MoveAnn( nSelectLevel );

		GameContext GC								= GameContext.GetInstance;
		// Disabling the controller blocks further clicks and gamepad selects for the rest of the
		// transition.
		GC.UIButtonController.enabled				= false;

		GC.Audio.PlaySound( "snd_UI_levelSelect_AnneTeleport" );
		GC.Audio.PlaySound( "snd_Door_open" );

		SaveDataManager.GetInstance.SetLastPlayThemeAndLevel();
		GC.IsBackFromInGame							= true;

		yield return new WaitForSeconds( 0.5f );
		FullScreenFadeAnimation fadeAnimator		= GameObject.Find( "TitlePanel" ).GetComponent<FullScreenFadeAnimation>();
		if( fadeAnimator != null)
		{
			fadeAnimator.SetScreenOverlayColor( new Color( 0, 0, 0, 0 ) );
			fadeAnimator.StartFade( new Color( 0, 0, 0, 1 ), 1f );

			// Music drops by 0.02 per frame, starting from the BGM volume step times 0.33. It
			// falls alongside the screen fade, then keeps falling until it reaches zero. Step 3
			// starts at 0.99 and needs 50 frames in all.
			float fVolume							= GameContext.m_nCurrBGMVolumeStep * 0.33f;
			while( ! fadeAnimator.IsFadeComplete )
			{
				fVolume -= 0.02f;
				GC.Audio.SetBGMVolume( fVolume );
				yield return 0;
			}
			 
			while( fVolume > 0.0f )
			{
				fVolume -= 0.02f;
				GC.Audio.SetBGMVolume( fVolume );
				yield return 0;
			}
			GC.Audio.OffBGM();


			// Theme level 6 loads scene theme02, and GamePlay loads additively on top of it. Both
			// loads are awaited in order.
			int nTheme								= GC.ThemeLevel - 4;
			AsyncOperation ao1						= UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( "theme" + nTheme.ToString("00") );
			AsyncOperation ao2						= Application.LoadLevelAdditiveAsync( "GamePlay" );

			while( !ao1.isDone )
			{
				yield return ao1.progress;
			}

			while( !ao2.isDone )
			{
				yield return ao2.progress;
			}

			yield return new WaitForSeconds(0.1f );


		}


		yield return new WaitForSeconds(0.5f );
	}

	//=====================================================================================
	void UpdateInput_XBoxController()
	{
		if( !GameContext.GetInstance.IsUnderWorld )
			return;

		// Each direction accepts a D-pad release or a left-stick tilt. A or Start selects the
		// focused door.
		if( XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted( "L" ) )
		{
			_SetDoorFocusLeft();
		}

		if( XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted( "R" ) )
		{
			_SetDoorFocusRight();
		}

		if( XBoxController.GetInstance.IsKeyUp_DPadUp() || XBoxController.GetInstance.IsLeftStickTilted( "U" ) )
		{
			_SetDoorFocusUp();
		}

		if( XBoxController.GetInstance.IsKeyUp_DPadDown() || XBoxController.GetInstance.IsLeftStickTilted( "D" ) )
		{
			_SetDoorFocusDown();
		}

		if( XBoxController.GetInstance.IsKeyUp_A() || XBoxController.GetInstance.IsKeyUp_Start() )
		{
			_SelectFocusDoor();
		}
	}

	//=====================================================================================
	void _ChangeFocusDoor( int nNewFocusDoor )
	{
		// A move onto the same door does nothing, so no hover sound plays when focus is clamped at
		// an edge.
		if( m_nFocusLevel == nNewFocusDoor )
			return;

		GC.Audio.PlaySound( "snd_UI_btnHover" );

		_SetFocusDoor( m_nFocusLevel, false );
		m_nFocusLevel					= nNewFocusDoor;
		_SetFocusDoor( m_nFocusLevel, true );
	}
	//=====================================================================================
	Transform _GetDoorTransform( int nDoor )
	{
		if( nDoor < 0 || nDoor >= 25 )
			return null;


		UnderWorldDoor door				= m_Doors[ nDoor ];
		if( door == null )
			return null;


		return door.GetTransform;
	}

	//=====================================================================================
	void _SetFocusDoor( int nDoor, bool bIsFocused )
	{
		if( nDoor < 0 || nDoor >= 25 )
			return;

		UnderWorldDoor door						= m_Doors[ nDoor ];
		if( door == null )
			return;
	}



	//=====================================================================================
	void _SetDoorFocusLeft()
	{
		GameContext GC				= GameContext.GetInstance;
		// Left and right step by one, clamped to 1 and 12.
		int nNewFocusDoor			= m_nFocusLevel - 1;
		if( nNewFocusDoor < 1 )
			nNewFocusDoor			= 1;


		_ChangeFocusDoor( nNewFocusDoor );
	}

	//=====================================================================================
	void _SetDoorFocusRight()
	{
		GameContext GC				= GameContext.GetInstance;
		int nNewFocusDoor			= m_nFocusLevel + 1;
		if( nNewFocusDoor > 12 )
			nNewFocusDoor			= 12;


		_ChangeFocusDoor( nNewFocusDoor );
	}

	//=====================================================================================
	void _SetDoorFocusUp()
	{
		GameContext GC				= GameContext.GetInstance;

		int nNewFocusDoor			= m_nFocusLevel;
		
		// Up adds one row of three unless focus is already in the top row: from 9 it goes to 12,
		// and from 10 to 12 it stays put.
		if( nNewFocusDoor < 10 )
			nNewFocusDoor			+= 3;

		
		_ChangeFocusDoor( nNewFocusDoor );
	}

	//=====================================================================================
	void _SetDoorFocusDown()
	{
		GameContext GC				= GameContext.GetInstance;

		int nNewFocusDoor			= m_nFocusLevel;

		// Down subtracts one row of three unless focus is in the bottom row: from 4 it goes to 1,
		// and 1 to 3 stay put.
		if( nNewFocusDoor > 3 )
			nNewFocusDoor			-= 3;


		_ChangeFocusDoor( nNewFocusDoor );
	}

	//=====================================================================================
	void _SelectFocusDoor()
	{
		// After the range and door checks, the button guard is tested and switched off for the
		// selection. It is switched back on with a 2.5 argument whether or not a level was
		// started.
		if( m_nFocusLevel < 0 || m_nFocusLevel >= 25 )
			return;


		UnderWorldDoor door				= m_Doors[ m_nFocusLevel ];
		if( door == null )
			return;


		GameContext GC					= GameContext.GetInstance;
		if( !GC.UIButtonController.enabled || !GC.UIButtonController.ButtonEnabled )
			return;
		GC.UIButtonController.SetButtonEnabled( false, false, 0.5f );
		
		// The door's object name drives the selection, parsed the same T##S## way as on the mouse
		// path.
		string strThemeLevel			= door.GetTransform.name;

		int nSelectTheme				= System.Int32.Parse( strThemeLevel.Substring( 1, 2 ) );
		int nSelectLevel				= System.Int32.Parse( strThemeLevel.Substring( 4, 2 ) );
		if( nSelectLevel > 0 && IsEnableSelectLevel( strThemeLevel ) )
		{
			GC.ThemeLevel				= nSelectTheme;
			GC.stageLevel				= nSelectLevel;

			StartCoroutine( SelectLevelProcess( nSelectTheme, nSelectLevel ) );
		}

		GC.UIButtonController.SetButtonEnabled( true, false, 2.5f );
	}

	//=====================================================================================
	bool IsEnableSelectLevel( string strLevelName )
	{
		int nTheme = System.Int32.Parse( strLevelName.Substring( 1, 2 ) );
		int nLevel = System.Int32.Parse( strLevelName.Substring( 4, 2 ) );
		// A stage is selectable only when saved data reports it as not locked.
		if( !SaveDataManager.GetInstance.GetLockedStage( nTheme, nLevel ) )
		{
			return true;
		}
		return false;
	}


	Vector3 GetDoorPosition( int nTheme, int nLevel )
	{
		Vector3 vPos	= Vector3.zero;

		// Underworld themes 5 to 8 share one layout of four rows of three, with rows at y of about
		// -0.32, -0.15, 0.02 and 0.19 and x shifted slightly between rows. Any other theme or
		// level gets the zero vector.
		switch( nTheme )
		{
		case 5:
		case 6:
		case 7:
		case 8:
			switch( nLevel )
			{
			case 1: vPos = new Vector3( -0.26f, -0.3243446f,	0 );	break;
			case 2: vPos = new Vector3( -0.03f, -0.3243446f,	0 );	break;
			case 3: vPos = new Vector3(  0.18f, -0.3243446f,	0 );	break;
			case 4: vPos = new Vector3( -0.20f, -0.1543446f,	0 );	break;
			case 5: vPos = new Vector3(  0.04f, -0.1543446f,	0 );	break;
			case 6: vPos = new Vector3(  0.26f, -0.1543446f,	0 );	break;
			case 7: vPos = new Vector3( -0.26f,  0.0186554f,	0 );	break;
			case 8: vPos = new Vector3( -0.03f,  0.0186554f,	0 );	break;
			case 9: vPos = new Vector3(  0.18f,  0.0186554f,	0 );	break;
			case 10:vPos = new Vector3( -0.19f,  0.1896554f,	0 );	break;
			case 11:vPos = new Vector3(  0.04f,  0.1896554f,	0 );	break;
			case 12:vPos = new Vector3(  0.25f,  0.1896554f,	0 );	break;
			}
			break;
		}

		return vPos;
	}
}
