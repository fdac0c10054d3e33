/*
 * Base class for interactive room objects: it stores the owning room, the type that subclasses set
 * in their Awake, and the collider, and it keeps an optional gamepad guide prompt in sync with
 * whether a controller is connected. Subclasses that override Awake, Update or SetRoom call the
 * base version first.
 */
using UnityEngine;

public class RoomObject : MonoBehaviour {

    public enum ObjectType
    {
        /// <summary>
        /// Values start at 1, so the default 0 of an unset objcectType matches no member.
        /// </summary>
        Ladder = 1, 
        Exit, 
        Phone, 
        Closet, 
        Mirror, 
        Gas, 
        Ventilator, 
        Magnetic,
        Compass,
        Bomb,
        Subway,
        Key,
        VentilatorSwitch,
		CellPhone,
		MapItem_Bomb,
		MapItem_CellPhone,

    }

    GameObject m_objXBoxGuide;
    bool m_bIsShowXBoxGuide;

    public ObjectType GetObjectType()
    {
        return objcectType;
    }

    protected Collider    coll;
    protected Room        myRoom;
    protected Transform   myTransform;
    protected ObjectType  objcectType;

    public int GetMyRoomID()
    {
        return myRoom.id;
    }

    public virtual void SetRoom( Room room )
    {
        myRoom              = room;
        // The object is parented to the "Main" child of the room's root, not to the room itself,
        // so its local position is relative to that node.
        myTransform.parent  = myRoom.transform.root.Find( "Main" );
    }

    public Room GetRoom()
    {
        return myRoom;
    }

    protected virtual void Awake()
    {
        myTransform   = transform;
        GameObject Go = GameObject.Find( "XBoxGuide_RT" );

        if( Go != null )
        {
            // Each object gets its own copy of the scene's guide prompt, which stays hidden until
            // ShowXBoxGuide asks for it and a gamepad is connected.
            m_objXBoxGuide = Instantiate(Go);
            if (m_objXBoxGuide != null)
            {
                m_objXBoxGuide.transform.parent = gameObject.transform;
                if (GetObjectType() == ObjectType.Closet)
                    m_objXBoxGuide.transform.localPosition = new Vector3(0, 4, -6);
                else
                    m_objXBoxGuide.transform.localPosition = new Vector3(0, 3, -6);

                m_objXBoxGuide.transform.localRotation = Quaternion.identity;

                m_objXBoxGuide.SetActive( false );
            }
        }

        coll = GetComponent<Collider>();
    }

    protected virtual void Update()
    {
        // Reasserted every frame, so a layer changed elsewhere is restored on the next frame.
        if (LayerMask.LayerToName(gameObject.layer) != "touchObject")
            gameObject.layer = LayerMask.NameToLayer("touchObject");

        if( m_objXBoxGuide != null )
            m_objXBoxGuide.SetActive( GameContext.GetInstance.IsGamePadConnected && m_bIsShowXBoxGuide );
    }

    public void ShowXBoxGuide( bool bIsShow )
    {
        if( m_objXBoxGuide != null )
        {
            m_bIsShowXBoxGuide = bIsShow;
            m_objXBoxGuide.SetActive( GameContext.GetInstance.IsGamePadConnected && m_bIsShowXBoxGuide );
        }
    }
}
