/*
 * Shows a 2D icon for the room object being touched, and holds code to place this bubble relative
 * to its parent as seen from a UI camera. The icons are children of clickedObject.
 * ShowSelectedRoomObject hides every icon, then turns one on or off, chosen by the object's type
 * and its subtype number. Awake deactivates the whole bubble as soon as it loads.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour {

	GameObject uiCamera;
	/// <summary>
	/// Distance along the camera's forward axis at which SetSpeechBubblePosition places the bubble.
	/// </summary>
	float speed = 80;
	Transform clickedObject;

	Transform myTrans;

	public void ShowSelectedRoomObject( RoomObject stayTouched, bool onoff )
	{
        GameObject selectedRoomObject = null;
		// Clears any icon left visible from an earlier call, so at most the one chosen below ends
		// up enabled.
		for(int i = 0; i < clickedObject.childCount; i++)
		{
			selectedRoomObject = clickedObject.GetChild(i).gameObject;
			if(selectedRoomObject.GetComponent<Renderer>().enabled == true)
			{
                selectedRoomObject.GetComponent<Renderer>().enabled = false ;
			}
		}

		selectedRoomObject = null;

        // Bombs and magnetic objects each have one icon. Closets, phones and ventilator switches
        // pick among three icons by their subtype value 0, 1 or 2.
        switch(stayTouched.GetObjectType())
        {
            case RoomObject.ObjectType.Bomb :
                selectedRoomObject = clickedObject.Find("2d_box").gameObject ;
                break ;
            case RoomObject.ObjectType.Closet	:
                switch( stayTouched.GetComponent<Closet>().closetType )
                {
                    case 0 : selectedRoomObject = clickedObject.Find("2d_closet01").gameObject;
                        break;
                    case 1 : selectedRoomObject = clickedObject.Find("2d_closet02").gameObject;
                        break;
                    case 2 : selectedRoomObject = clickedObject.Find("2d_closet03").gameObject;
                        break;
                }
                break ;
            case RoomObject.ObjectType.Magnetic	:
                selectedRoomObject = clickedObject.Find("2d_mag").gameObject;
                break ;
            case RoomObject.ObjectType.Phone	:
                switch( stayTouched.GetComponent<Phone>().phoneType )
                {
                    case 0 : selectedRoomObject = clickedObject.Find("2d_phone01").gameObject;
                        break;
                    case 1 : selectedRoomObject = clickedObject.Find("2d_phone02").gameObject;
                        break;
                    case 2 : selectedRoomObject = clickedObject.Find("2d_phone03").gameObject;
                        break;
                }
                break ;
            case RoomObject.ObjectType.VentilatorSwitch :
                switch( stayTouched.GetComponent<VentilatorSwitch>().ventilatorType )
                {
                    case 0 : selectedRoomObject = clickedObject.Find("2d_switch01").gameObject;
                        break;
                    case 1 : selectedRoomObject = clickedObject.Find("2d_switch02").gameObject;
                        break;
                    case 2 : selectedRoomObject = clickedObject.Find("2d_switch03").gameObject;
                        break;

                }
                break ;
            
        }

		if( onoff == true ){
            selectedRoomObject.GetComponent<Renderer>().enabled = true ;
        }else{
            selectedRoomObject.GetComponent<Renderer>().enabled = false ;
		}
	}

	void Awake () {
		// Deactivates this object and all its children at load, so the bubble stays hidden until
		// something enables it.
		gameObject.SetActiveRecursively( false ) ;
	}



	void OnEnable () {
	}

	// Update is called once per frame
	void Update () {
	}

	void SetSpeechBubblePosition () {
		Transform camTrans = uiCamera.GetComponent<Camera>().transform ;
		//create a vector from the camera towards the player
		Vector3 cameraToPlayer = myTrans.parent.transform.position - camTrans.position;
		
		//measure how far forwards the player is in camera space
		Vector3 camF = camTrans.forward ;
		// Gives how far the parent lies along the camera's forward axis.
		float dot = Vector3.Dot (cameraToPlayer, camF);
		
		//divide the vector by the result to extend it
		Vector3 lengthener = cameraToPlayer / dot;
		// The scaled vector has a forward component of exactly 1, so this lands speed units ahead
		// along the ray toward the parent. For example, with dot 40, the point ends up twice as
		// far along that ray.
		Vector3 newPosition = camTrans.position 
			+ lengthener * speed;
		
		//reset rotation
		iTween.RotateTo( gameObject, Vector3.zero, 0.0f );
		
		//reset Z pos
		newPosition.z = -35.0f;
		newPosition.x += 3.0f;
		newPosition.y += 12.0f;
		myTrans.position = newPosition;
		myTrans.forward = camF;

	}
}
