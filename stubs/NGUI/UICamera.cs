// Stand-in for NGUI's UICamera (NGUI is not here): on a Camera's object, each frame it raycasts the mouse
// from that camera and sends OnHover(bool), OnPress(bool) and OnClick to the object hit.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static Camera mainCamera
    {
        get { UICamera c = FindObjectOfType<UICamera>(); return c != null ? c.GetComponent<Camera>() : null; }
    }

    GameObject m_Hovered, m_Pressed;

    void Update()
    {
        Camera cam = GetComponent<Camera>();
        RaycastHit hit;
        GameObject over = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask)
            ? hit.collider.gameObject : null;
        if (over != m_Hovered)
        {
            if (m_Hovered != null) Send(m_Hovered, "OnHover", false);
            m_Hovered = over;
            if (over != null) Send(over, "OnHover", true);
        }
        hoveredObject = over;
        if (Input.GetMouseButtonDown(0))
        {
            m_Pressed = over;
            if (over != null) Send(over, "OnPress", true);
        }
        if (Input.GetMouseButtonUp(0) && m_Pressed != null)
        {
            GameObject pressed = m_Pressed;
            m_Pressed = null;
            Send(pressed, "OnPress", false);
            if (pressed == over) Send(pressed, "OnClick", null);
        }
    }

    static void Send(GameObject go, string message, object arg)
    {
        if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}
