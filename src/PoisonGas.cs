/*
 * A gas cloud in a room. GasOn loops both particle systems and enables the trigger collider, while
 * GasOff stops the looping so current particles fade out and disables the collider. Trigger events
 * tell the main character when the player enters or leaves.
 */
using UnityEngine;

public class PoisonGas : RoomObject
{
    private ParticleSystem gasEffect1;
    private ParticleSystem gasEffect2;

    public void GasOn()
    {
        gasEffect1.loop = true;
        gasEffect1.Play();
        gasEffect2.loop = true;
        gasEffect2.Play();

        transform.GetComponent<Collider>().enabled = true;
    }

    public void GasOff()
    {
        gasEffect1.loop = false;
        gasEffect2.loop = false;
        
        transform.GetComponent<Collider>().enabled = false;
    }

    void OnTriggerEnter( Collider other )
    {
        GameContext GC = GameContext.GetInstance;

        // 튜토리얼 기능불가능 체크
        if( GC.isGameStart == false ) return;

        if( other.tag == "Player" )
        {
            GC.stage.mainCharacter.EnterPosiongasArea();
        }
    }

    void OnTriggerExit( Collider other )
    {
        GameContext GC = GameContext.GetInstance;

        // 튜토리얼 기능불가능 체크
        if( GC.isGameStart == false ) return;

        if( other.tag == "Player" )
        {
            GC.stage.mainCharacter.EscapePosiongasArea();
        }
    }

	protected override void Awake () {
		base.Awake ();
		objcectType = ObjectType.Gas;
		gasEffect1 = GetComponent<ParticleSystem>();
		// The second effect is expected on the first child transform.
		gasEffect2 = myTransform.GetChild( 0 ).GetComponent<ParticleSystem>();
	}

    void Start()
    {
        // Mirrors the x position: a parent at local x 4 puts the gas at local x -4, while y and z
        // are kept.
        myTransform.localPosition = new Vector3( -this.transform.parent.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z );
    }
}
