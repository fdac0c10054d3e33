/*
 * A phone that pairs with the phone of the same phoneType in another room. SetRoom finds the
 * partner and links the two both ways, after which the on and off animations play on both phones
 * together. Its collider is enabled only while its room is focused or a costume effect is active.
 */
using UnityEngine;

public class Phone : RoomObject, IPhoneAnimtion
{
    public int phoneType;

    public Color[] objectColors;

    private GameObject objFinger;

    public Animation ani;
    /// <summary>
    /// The partner phone stays null until this phone's SetRoom or the partner's links them; the
    /// animation methods, GetReceivePhone and GetLinkedRoom all rely on it.
    /// </summary>
    private Phone receivePhone;
    private GameContext GC;

    public void PlayAnimationPhoneOn()
    {
        // Only this phone's playing state is checked; the partner is rewound and restarted
        // alongside it, which keeps the two in step.
        if( !ani.isPlaying )
        {
            ani.Rewind( "phone_on" );
            ani.CrossFade( "phone_on" );
            receivePhone.ani.Rewind( "phone_on" );
            receivePhone.ani.CrossFade( "phone_on" );
        }
    }

    public void PlayAnimationPhoneOff()
    {
        if( !ani.isPlaying )
        {
            ani.Rewind( "phone_off" );
            ani.CrossFade( "phone_off" );
            receivePhone.ani.Rewind( "phone_off" );
            receivePhone.ani.CrossFade( "phone_off" );
        }
    }

    public Phone GetReceivePhone()
    {
        return receivePhone;
    }

    public Room GetLinkedRoom()
    {
        return RoomManager.GetInstance[receivePhone.GetMyRoomID()];
    }

    public override void SetRoom(Room room)
    {
        base.SetRoom( room );

        // Takes the first phone of the same type found in another room; the room's own phone is
        // skipped, and once a match is found the remaining rooms are not checked.
        foreach( Room pR in RoomManager.GetInstance._pool.Values )
        {
            if( myRoom.id == pR.id ) continue;

            Phone pPh = pR.GetComponentInChildren<Phone>();
            if( pPh == null ) continue;

            if( pPh.phoneType == this.phoneType )
            {
                 this.receivePhone = pPh;
                 this.receivePhone.SetLinkPhone( this );
                
                 break;
            }
        }
    }

    public void SetLinkPhone(Phone setPhone)
    {
         receivePhone = setPhone;
    }


    public void SetSubType( int type )
    {
        phoneType = type;
        // phoneType must be a valid index into objectColors; both level-of-detail meshes get the
        // same tint.
        SkinnedMeshRenderer mesh = myTransform.Find("phone01_ani/phone_LOD0").GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer mesh1 = myTransform.Find("phone01_ani/phone_LOD1").GetComponent<SkinnedMeshRenderer>();

        mesh.material.SetColor("_Color", objectColors[phoneType]);
        mesh1.material.SetColor("_Color", objectColors[phoneType]);
    }

    public void OnShowHighlight(bool bIsShow, bool bIsShowFinger = false)
    {
        Debug.Log("OnShowHighlight : " + bIsShow + " : " + bIsShowFinger);

        GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
    }

    protected override void Awake()
    {
        base.Awake();

        objcectType = ObjectType.Phone;

        ani = GetComponentInChildren<Animation>();
        GC  = GameContext.GetInstance;

        ani["phone_on"].speed = 1.7f;
        ani["phone_on"].speed = 1.7f;
    }

    protected override void Update()
    {
        base.Update();

        // Any of these can be unset early on, so the collider is left unchanged until all are
        // present.
        if( coll != null && GC != null && GC.stage != null && myRoom != null )
        {
            if( myRoom.onFocus || GC.stage.IsActiveCostumeEffect )
                coll.enabled = true;
            else
                coll.enabled = false;
        }
    }
}
