/*
 * Creates the current theme's hero as a figure in the underworld scene and teleports it onto a
 * door. The costume is picked from the game context's theme level. OnReset destroys the figure and
 * builds a new one at the stored start position and scale. OnMove runs the teleport as a coroutine
 * on the character itself, so OnInitialize must have produced a character before OnMove is called.
 * Theme levels other than 5 to 8 create no character.
 */
using UnityEngine;
using System.Collections;

//========================================================================================
public class UnderWorldAnn
{
	Vector3						m_vInitPos									= Vector3.zero;
	Vector3						m_vInitScale								= Vector3.one;
	Character					m_Ann										= null;			

	/// <summary>
	/// Stays null until a scene object named FXFactory is found, and the getter repeats the search
	/// on every access while it is missing.
	/// </summary>
	FXFactory					m_fxFactory									= null;
	FXFactory					fxFactory
	{
		get
		{
			if( m_fxFactory == null )
			{
				GameObject objFactory			= GameObject.Find( "FXFactory" );
				if( objFactory != null )
				{
					m_fxFactory					= objFactory.GetComponent<FXFactory>();
				}
			}
			return m_fxFactory;
		}
	}

	//=====================================================================================
	public void OnInitialize( Vector3 vInitPos, Vector3 vInitScale ) 
	{
		// Stored so OnReset can rebuild the character at the same place and scale.
		m_vInitPos						= vInitPos;
		m_vInitScale					= vInitScale;
		m_Ann							= null;

		if( m_Ann == null )
		{
			ObjectFactory objFactory		= GameObject.Find( "ObjectFactory" ).GetComponent<ObjectFactory>();
			Debug.Log( "GameContext.GetInstance.ThemeLevel : " + GameContext.GetInstance.ThemeLevel );
			// Each of theme levels 5 to 8 maps to one costume. Any other value leaves m_Ann null,
			// so OnMove then has no character to host its coroutine.
			switch( GameContext.GetInstance.ThemeLevel )
			{
				case 5:		m_Ann				= objFactory.CreateHero( vInitPos, HeroCostume.HIGHSCHOOLGIRL,	false ).GetComponent<Character>();			break;
				case 6:		m_Ann				= objFactory.CreateHero( vInitPos, HeroCostume.MILITARYGIRL,	false ).GetComponent<Character>();			break;
				case 7:		m_Ann				= objFactory.CreateHero( vInitPos, HeroCostume.ENGINEER,		false ).GetComponent<Character>();			break;
				case 8:		m_Ann				= objFactory.CreateHero( vInitPos, HeroCostume.SCIENTIST,		false ).GetComponent<Character>();			break;
			}	

			if( m_Ann != null )
			{
				m_Ann.transform.localScale		= vInitScale;
				m_Ann.StopAction();
			}

		}
		Debug.Log ("m_Annm_Ann : " + m_Ann);
	}

	//=====================================================================================
	public void OnReset()
	{
		// Destroying first keeps a single character alive. The rebuild reuses the values stored by
		// the last OnInitialize.
		if( m_Ann != null )
		{
			GameObject.Destroy( m_Ann.gameObject );
			m_Ann						= null;
		}

		OnInitialize( m_vInitPos, m_vInitScale );
	}

	//=====================================================================================
	public void OnMove( Transform transTargetDoor )
	{
		// The coroutine is hosted by the character's component, so destroying the character, as
		// OnReset does, also ends a teleport still in progress.
		m_Ann.StartCoroutine( AnnMoveProcess( transTargetDoor ) );
	}

	//=====================================================================================
	IEnumerator AnnMoveProcess( Transform transTargetDoor )
	{
		Debug.Log ("m_Ann : " + m_Ann);
		Debug.Log ("m_Ann.transform.position : " + m_Ann.transform.position);
		// Plays the effect prefab at index 14 of the factory list where the character stands, then
		// waits a tenth of a second before moving it.
		GameObject.Instantiate( fxFactory.InGameUIEffects[ 14 ], m_Ann.transform.position, Quaternion.identity );
		yield return new WaitForSeconds( 0.1f );
		m_Ann.transform.parent						= transTargetDoor;
		// Parenting to the door first makes this offset door-relative: 0.7 below the door's origin
		// and -5 on z. The index 15 effect then plays at that new world position.
		m_Ann.transform.localPosition				= new Vector3( 0, -0.7f, -5 );
		GameObject.Instantiate( fxFactory.InGameUIEffects[ 15 ], m_Ann.transform.position, Quaternion.identity );
	}
}
