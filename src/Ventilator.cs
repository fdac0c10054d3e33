/*
 * A ventilator that pairs with the ventilator of the same ventilatorType in another room, linked
 * both ways by SetRoom in the same way as phones. Operating the fan moves the gas: it clears this
 * ventilator's PoisonGas and switches on the partner's. The fan's stand animation plays forward
 * when gas appears and in reverse when it goes. SetGasState sets the gas without any animation.
 */
using UnityEngine;

public class Ventilator : RoomObject
{
    public int ventilatorType;
    public bool IsExistGas;

    public Color[] objectColors;

    private PoisonGas gas;
    private Ventilator linkVentilator;
    private Animation aniVentilator;

    public void OperatorFan()
    {
        // The play state is captured before the gas moves, so it records the position as it was.
        PlayStateManager.Instance.CapturePlayState();

        this.RemovePoisonGas();
        // Requires the partner set by SetRoom; the gas always ends up on the other ventilator of
        // the pair.
        linkVentilator.SetPoisonGas();
    }

    public override void SetRoom(Room room)
    {
        base.SetRoom ( room );

        foreach( Room pR in RoomManager.GetInstance._pool.Values )
        {
            if( myRoom.id == pR.id ) continue;

            Ventilator pV = pR.GetComponentInChildren<Ventilator>();
            if( pV == null ) continue;

            if( pV.ventilatorType == this.ventilatorType )
            {
                this.linkVentilator = pV;
                this.linkVentilator.SetLinkVentiator( this );
                break;
            }
        }
    }

    public void SetLinkVentiator(Ventilator setVentiator)
    {
        this.linkVentilator = setVentiator;
    }

    public void SetPoisonGas()
    {
        this.gas.GasOn();
        this.IsExistGas = true;

        aniVentilator["stand"].time = 0;
        aniVentilator["stand"].speed = 1.0F;
        aniVentilator.CrossFade( "stand" );
    }

    public void RemovePoisonGas()
    {
        this.gas.GasOff();
        this.IsExistGas = false;

        if (GameContext.GetInstance.isGameStart == true)
        {
            // Playing from the end at speed -1 runs the stand clip backwards; before the game
            // starts, the gas is removed with no animation.
            aniVentilator["stand"].time = aniVentilator["stand"].length;
            aniVentilator["stand"].speed = -1.0F;
            aniVentilator.CrossFade("stand");
        }
    }

    public void SetGasState( bool _isOn )
    {
        print( "[Ventilator] SetGasState : " + _isOn );

        // Sets the gas and the flag with no fan animation, unlike SetPoisonGas and
        // RemovePoisonGas.
        if( _isOn ) {
            this.gas.GasOn();
            IsExistGas = true;
        }
        else
        {
            this.gas.GasOff();
            IsExistGas = false;
        }
    }

    public void SetSubType( int type )
    {
        ventilatorType = type;
        SkinnedMeshRenderer  mesh = myTransform.Find( "ventilator_ani/ventilator_LOD0" ).GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer mesh1 = myTransform.Find("ventilator_ani/ventilator_LOD1").GetComponent<SkinnedMeshRenderer>();

        mesh.material.SetColor("_Color", objectColors[ventilatorType]);
        mesh1.material.SetColor("_Color", objectColors[ventilatorType]);
    }

    protected override void Awake()
    {
        base.Awake();

        objcectType = ObjectType.Ventilator;


        gas = GetComponentInChildren<PoisonGas>();


        Animation[] anis = transform.GetComponentsInChildren<Animation>();

        for( int i = 0; i < anis.Length; ++i ) { 
            // Only the first child Animation on an object named "ventilator_ani" is used; without
            // one, aniVentilator stays null.
            if( anis[i].name == "ventilator_ani" )
            {
                aniVentilator = anis[i];
                break;
            }
        }
        
        return;
    }

    public void OnShowHighlight( bool bIsShow )
    {
        GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
    }

    public Room GetRoom()
    {
        return myRoom;
    }
}
