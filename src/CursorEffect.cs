/*
 * Each frame moves this object to the mouse pointer, converting the screen position to a world
 * position at the depth where the main camera currently sees the object.
 */
using UnityEngine;

public class CursorEffect : MonoBehaviour {
    GameContext gc;
    GameObject child;
	
	void Start ()
    {
        gc = GameContext.GetInstance;
        child = transform.GetChild(0).gameObject;
	}
	
	void Update ()
    {
        Vector3 mousePos = Input.mousePosition;
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(
            new Vector3(mousePos.x, mousePos.y, Camera.main.WorldToScreenPoint(transform.position).z));
        transform.position = worldPosition;
    }
}
