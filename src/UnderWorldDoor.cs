/*
 * Wraps one instantiated door prefab in the underworld level grid and keeps its child renderers in
 * step with a theme, a level and save state. OnInitialize clones the prefab, names and places it,
 * then draws the room number. Update is called afterwards with the golden puzzle count and lock
 * flag; it toggles the puzzle pieces and the lock, clear and light overlays. Every child lookup
 * goes through a child named Parent, then a name built from the theme minus 4 in two digits, so a
 * door for theme 5 looks for children prefixed Theme01. Everything except the property getters and
 * OnReset needs a successful OnInitialize with a non-null prefab first.
 */
using UnityEngine;

//========================================================================================
public class UnderWorldDoor
{
	/// <summary>
	/// The clone's object name, which the panel's input code parses for theme and level digits.
	/// Falls back to NoName when no clone exists.
	/// </summary>
	public string		Name										{ get { return (m_objDoor) ? m_objDoor.name : "NoName"; } }
	public Transform	GetTransform								{ get { return (m_objDoor != null) ? m_objDoor.transform : null; } }
	public int			Theme										{ get { return m_nTheme; } }
	public int			Level										{ get { return m_nLevel; } }
	public int			PuzzleCount									{ get { return m_nPuzzleCount; } }

	GameObject			m_objDoor									= null;
	int					m_nTheme									= 0;
	int					m_nLevel									= 0;
	int					m_nPuzzleCount								= 0;

	//=====================================================================================
	public void OnInitialize(GameObject objDoor, int nTheme, int nLevel, string strName, Transform transParent, Vector3 vLocalPos, Vector3 vLocalScale ) 
	{
		// A null prefab leaves the door empty, with theme, level and object still at their
		// defaults.
		if( objDoor == null ) 
			return;


		m_nTheme								= nTheme;
		m_nLevel								= nLevel;


		m_objDoor								= GameObject.Instantiate(objDoor) as GameObject;


		if( m_objDoor != null ) 
		{
			m_objDoor.name						= strName;
			m_objDoor.transform.parent			= transParent;
			m_objDoor.transform.localPosition	= vLocalPos;
			m_objDoor.transform.localScale		= vLocalScale;



			// The number is drawn once at creation. Lock and puzzle state are applied later by
			// Update.
			UpdateRoomNumber();
			UpdateImageRenderHighLight( false );
		}
	}

	//=====================================================================================
	public void OnReset()
	{
		// Detaching before Destroy takes the door out of its parent's hierarchy at once, since
		// Destroy removes the object only at the end of the frame. Theme, level and count keep
		// their values until the next OnInitialize overwrites them.
		if( m_objDoor != null ) 
		{
			m_objDoor.transform.parent			= null;
			GameObject.Destroy( m_objDoor );
		}
	}

	//=====================================================================================
	public void Update( int nPuzzleCount, bool bIsLock )
	{
		// The stored count decides how many puzzle pieces show and, on unlocked doors, whether the
		// clear overlay or the plain lock overlay appears.
		m_nPuzzleCount							= nPuzzleCount;



		UpdatePuzzle();
		// Locked doors show the lock overlay tinted with a colour looked up for this theme and
		// level, with clear and light hidden. Unlocked doors light up; with no golden puzzle the
		// lock overlay still shows in white, otherwise the clear overlay replaces it.
		if( bIsLock )
		{
			UpdateImageRenderLocked(		true,							StageSelectNew.GetLockedDoorColor( m_nTheme-4, m_nLevel, false )	);
			UpdateImageRenderClear(			false										);
			UpdateImageRenderLight(			false										);
		}
		else
		{
			UpdateImageRenderLight(			true											);

			if( m_nPuzzleCount <= 0 )
			{
				UpdateImageRenderLocked(	true,							Color.white			);
				UpdateImageRenderClear(		false												);
			}
			else
			{
				UpdateImageRenderLocked(	false,							Color.white			);
				UpdateImageRenderClear(		true												);
			}
		}
	}

	//=====================================================================================
	void UpdateRoomNumber()
	{
		// The panel passes themes 5 to 8, so subtracting 4 gives the index used in child names:
		// theme 6 looks for Theme02_door_number.
		int nTheme								= m_nTheme - 4;
		string strThemeName						= "Theme" + nTheme.ToString("00") + "_door_number";

		Transform transOwner					= m_objDoor.transform.Find( "Parent" );
		Transform transThemeDoorNumber			= transOwner.Find( strThemeName );

		if( transThemeDoorNumber != null )
		{
			// Two-digit levels hide the single-digit sprite and use the tens and units sprites.
			// Each digit is chosen by shifting the material's texture offset in steps of 0.2 on x
			// and 0.25 on y.
			if( m_nLevel >= 10 )
			{
				( transThemeDoorNumber.Find( "Number_solo" ) as Transform ).gameObject.SetActive( false );
				( transThemeDoorNumber.Find( "Number_one" )  as Transform ).GetComponent<Renderer>().enabled = true;
				( transThemeDoorNumber.Find( "Number_ten" )  as Transform ).GetComponent<Renderer>().enabled = true;

				Material mat10 = ( transThemeDoorNumber.Find( "Number_ten" ) as Transform ).GetComponent<Renderer>().material;
				// Only level 20 gets the tens offset 0.4; every other level of 10 or more gets
				// 0.2.
				if( m_nLevel == 20 )
				{
					mat10.SetTextureOffset("_MainTex", new Vector2(0.4f, 0.0f));
				}
				else
				{
					mat10.SetTextureOffset("_MainTex", new Vector2(0.2f, 0.0f));
				}



				Material mat1 										= ( transThemeDoorNumber.Find( "Number_one" ) as Transform ).GetComponent<Renderer>().material;
				// The units offset multiplies the whole level, not just its last digit. Level 12:
				// 12 % 10 = 2 is below 6, so the offset is (2.4, 0). Level 17: 7 is not, so it is
				// (3.4, 0.25).
				if( ( m_nLevel % 10 ) < 6 )
				{
					if( m_nLevel == 15 || m_nLevel == 25 )
					{
						mat1.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.25f));	
					}
					else
					{
						mat1.SetTextureOffset("_MainTex", new Vector2(0.2f*m_nLevel, 0.0f));					
					}
				}
				else
				{
					if( m_nLevel == 10 || m_nLevel == 20 )
					{
						mat1.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));					
					}
					else
					{
						mat1.SetTextureOffset("_MainTex", new Vector2(0.2f*m_nLevel, 0.25f));					
					}
				}			
			}
			else
			{
				( transThemeDoorNumber.Find( "Number_one" ) as Transform ).gameObject.SetActive( false );
				( transThemeDoorNumber.Find( "Number_ten" ) as Transform ).gameObject.SetActive( false );
				( transThemeDoorNumber.Find( "Number_solo" ) as Transform ).GetComponent<Renderer>().enabled = true;

				Material mat = ( transThemeDoorNumber.Find( "Number_solo" ) as Transform ).GetComponent<Renderer>().material;
				// Level 5 gets (0, 0.25). Levels below 5 use y 0, so level 3 gives (0.6, 0).
				// Levels 6 to 9 use y 0.25, so level 7 gives (1.4, 0.25).
				if( m_nLevel == 5 )
				{
					mat.SetTextureOffset("_MainTex", new Vector2( 0.0f, 0.25f ) );
				}
				else if( m_nLevel < 5 )
				{
					mat.SetTextureOffset("_MainTex", new Vector2( (0.2f*m_nLevel), 0.0f ) );
				}
				else
				{
					mat.SetTextureOffset("_MainTex", new Vector2( (0.2f*m_nLevel), 0.25f ) );
				}
			}
		}
	}

	//=====================================================================================
	void UpdatePuzzle()
	{
		int nTheme								= m_nTheme - 4;
		string strThemeName						= "Theme" + nTheme.ToString("00") + "_door_puzzle";

		Transform transOwner					= m_objDoor.transform.Find( "Parent" );
		Transform transThemeDoorPuzzle			= transOwner.Find( strThemeName );

		if( transThemeDoorPuzzle != null )
		{
			( transThemeDoorPuzzle as Transform ).gameObject.SetActive( true );

			// Three pieces, Puzzle1 to Puzzle3, are expected under the puzzle group. Piece n shows
			// when the stored count is at least n, so a count of 2 shows the first two. The shader
			// is looked up by name and reassigned on every call.
			for( int nPuzzle = 1; nPuzzle <= 3; ++nPuzzle )
			{
				Transform transPuzzle			= transThemeDoorPuzzle.Find( "Puzzle" + nPuzzle );
				transPuzzle.GetComponent<Renderer>().enabled		= ( nPuzzle <= m_nPuzzleCount );

				Shader shader					= Shader.Find( "Jalsavel/AlphaPuzzle" );
				transPuzzle.GetComponent<Renderer>().material.shader	= shader;
			}
		}
	}

	//=====================================================================================
	void UpdateImageRenderLocked( bool bIsRender, Color color )
	{
		// The lock overlay is looked up fresh on each call, and a missing child is skipped.
		// Setting the tint through material gives this door its own material instance, so the
		// colour does not spread to other doors.
		Transform transOwner					= m_objDoor.transform.Find( "Parent" );
		int nTheme								= m_nTheme - 4;
		string strThemeName						= "Theme" + nTheme.ToString("00") + "_door_lock";
		Transform transThemeDoorLocked			= transOwner.Find( strThemeName );
		if( transThemeDoorLocked != null )
		{
			transThemeDoorLocked.GetComponent<Renderer>().enabled							= bIsRender;
			transThemeDoorLocked.GetComponent<Renderer>().material.SetColor( "_Color", color );
		}


	}

	//=====================================================================================
	void UpdateImageRenderClear( bool bIsRender )
	{
		// Same lookup as the lock overlay, for the clear marker; only its visibility changes.
		Transform transOwner					= m_objDoor.transform.Find( "Parent" );
		int nTheme								= m_nTheme - 4;
		string strThemeName						= "Theme" + nTheme.ToString("00") + "_door_clear";
		Transform transThemeDoorLocked			= transOwner.Find( strThemeName );
		if( transThemeDoorLocked != null )
		{
			transThemeDoorLocked.GetComponent<Renderer>().enabled = bIsRender;
		}
	}

	//=====================================================================================
	void UpdateImageRenderLight( bool bIsRender )
	{
		// Update turns this light overlay on for every unlocked door and off for locked ones.
		Transform transOwner					= m_objDoor.transform.Find( "Parent" );
		int nTheme								= m_nTheme - 4;
		string strThemeName						= "Theme" + nTheme.ToString("00") + "_door_light";
		Transform transThemeDoorLocked			= transOwner.Find( strThemeName );
		if( transThemeDoorLocked != null )
		{
			transThemeDoorLocked.GetComponent<Renderer>().enabled = bIsRender;
		}
	}

	//=====================================================================================
	public void UpdateImageRenderHighLight( bool bIsRender )
	{
	}
}
