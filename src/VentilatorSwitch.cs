/*
 * A switch that operates ventilators of its own ventilatorType. OnSwitch makes the first such
 * ventilator that holds gas run its fan, and highlighting the switch also highlights every
 * matching ventilator. Its collider is enabled only while its room has focus.
 */
using UnityEngine;

public class VentilatorSwitch : RoomObject {
    public int ventilatorType;

    public Color[] objectColors;

    public Animation ani;

    public void OnSwitch()
    {
        RoomManager rm = RoomManager.GetInstance;

        Ventilator pV = null;

        foreach( Room pR in rm._pool.Values )
        {
            pV = pR.GetComponentInChildren<Ventilator>();
            if( pV == null ) continue;
            if( pV.ventilatorType != this.ventilatorType ) continue;
            // Ventilators without gas are skipped, so the switch moves gas away from where it is
            // rather than back; if no matching ventilator holds gas, nothing happens.
            if( pV.IsExistGas == false ) continue;

            pV.OperatorFan();
            // Returning after the first match means a single press moves gas from only one
            // ventilator.
            return;
        }
    }

    public void PlayVentilatorSwitchOn()
    {
        if( !ani.isPlaying )
        {
            ani.Rewind( "ventilator_on" );
            ani.CrossFade( "ventilator_on" );
        }
    }
    public void SetSubType( int type )
    {
        ventilatorType = type;
        SkinnedMeshRenderer  mesh = myTransform.Find( "ventilator_02_ani/ventilator_LOD0" ).GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer mesh1 = myTransform.Find("ventilator_02_ani/ventilator_LOD1").GetComponent<SkinnedMeshRenderer>();

        mesh.material.SetColor("_Color", objectColors[ventilatorType]);
        mesh1.material.SetColor("_Color", objectColors[ventilatorType]);
    }

    protected override void Awake()
    {
        base.Awake();

        objcectType = ObjectType.VentilatorSwitch;
        ani         = GetComponentInChildren<Animation>();

        // The on clip plays at 1.7 times normal speed.
        ani["ventilator_on"].speed = 1.7f;
    }

    protected override void Update()
    {
        base.Update();

        if( coll != null && myRoom != null )
        {
            if( myRoom.onFocus )
                coll.enabled = true;
            else
                coll.enabled = false;
        }
    }

    public void OnShowHighlight( bool bIsShow )
    {
        GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);

        RoomManager rm = RoomManager.GetInstance;
        
        Ventilator pV = null;

        foreach( Room pR in rm._pool.Values )
        {
            pV = pR.GetComponentInChildren<Ventilator>();
            if( pV == null ) continue;
            if( pV.ventilatorType != this.ventilatorType ) continue;
            // Unlike OnSwitch, this highlights every matching ventilator, including those without
            // gas.
            pV.OnShowHighlight(bIsShow);

        }
    }

    public Room GetRoom()
    {
        return myRoom;
    }
}
