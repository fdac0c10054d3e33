/*
 * Polls every frame to decide two things: whether the pause gear's highlight renderer shows, and
 * whether an "Escape" message goes to the in-game panel manager. Awake caches the UI camera, the
 * "gear03_highlight" child, the game context and the panel manager, and Update relies on all four,
 * so Awake must run first. SetEnable picks the mode: when enabled, mouse hover over this collider
 * also lights the gear; when disabled, the highlight stays off. In both modes the Escape key or
 * the controller Start key still sends the message.
 */
using UnityEngine;

public class InGamePauseButton : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        m_UICamera = FindObjectOfType<UICamera>().GetComponent<Camera>();
           
        m_objHighLight = this.gameObject.transform.Find("gear03_highlight").gameObject;
        GC = GameContext.GetInstance;
        uiPanelManager = FindObjectOfType<InGameUIPanelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // These two gates come before any input is read, so while buttons are disabled or the game
        // hasn't started, keys are ignored and the highlight is forced off.
        if (!GC.UIButtonController.ButtonEnabled)
        {
            OnShowHighLight(false);
            return;
        }

        if (!GC.isGameStart)
        {
            OnShowHighLight(false);
            return;
        }

        if (m_bIsEnable)
        {
            RaycastHit hit;
            // The ray length is the camera's far minus near clip distance, and the mask keeps only
            // the "UI3" layer, so other colliders never count as hits.
            if (Physics.Raycast(m_UICamera.ScreenPointToRay(Input.mousePosition), out hit, m_UICamera.farClipPlane - m_UICamera.nearClipPlane, 1 << LayerMask.NameToLayer("UI3")))
            {
                // A hit on another UI3 collider turns the highlight off unless a key is held,
                // and keys are read here as well.
                bool bKeyPressed = Input.GetKey(KeyCode.Escape) || XBoxController.GetInstance.IsKeyPress_Start();
                // GetKey is true on every frame the key is held, so "Escape" is sent once per
                // frame for as long as it stays down.
                if (bKeyPressed)
                {
                    uiPanelManager.SendMessage("Escape");
                }
                OnShowHighLight(bKeyPressed || hit.collider.gameObject == this.gameObject);
            }
            else
            {
                if (Input.GetKey(KeyCode.Escape))
                {
                    OnShowHighLight(true);
                    uiPanelManager.SendMessage("Escape");
                }
                else if (XBoxController.GetInstance.IsKeyPress_Start())
                {
                    OnShowHighLight(true);
                    uiPanelManager.SendMessage("Escape");
                }
                else
                {
                    OnShowHighLight(false);
                }
            }
        }
        else
        {
            // With hover disabled, keys still forward "Escape", but the highlight is always
            // switched off afterwards.
            if (Input.GetKey(KeyCode.Escape))
            {
                uiPanelManager.SendMessage("Escape");
            }
            else if (XBoxController.GetInstance.IsKeyPress_Start())
            {
                uiPanelManager.SendMessage("Escape");
            }
            OnShowHighLight(false);
        }
    }

    public void SetEnable(bool bIsEnable)
    {
        m_bIsEnable = bIsEnable;
    }

    public bool GetEnable()
    {
        return m_bIsEnable;
    }

    public void OnShowHighLight(bool bIsShow)
    {
        // The child is looked up once in Awake; if it was missing, highlighting does nothing
        // rather than throwing.
        if(m_objHighLight != null)
        {
            m_objHighLight.GetComponent<Renderer>().enabled = bIsShow;
        }
    }
    
    private Camera m_UICamera = null;
    private GameObject m_objHighLight = null;
    /// <summary>
    /// Starts false, so hover highlighting stays off until SetEnable(true) is called.
    /// </summary>
    private bool m_bIsEnable = false;
    private GameContext GC = null;
    private InGameUIPanelManager uiPanelManager = null;

}
