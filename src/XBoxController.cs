/*
 * Reads joystick input through Unity's Input axes and joystick button key codes and turns it into
 * per-frame checks for pressed, released and held. Update must run once per frame. It copies the
 * current stick, trigger and D-pad values into previous-value fields before it samples new ones,
 * and the edge checks compare those two samples. The left stick drives only one axis at a time and
 * is scaled by frame time. IsLeftStickTilted turns it into one-shot direction events using one
 * latch per direction. The single instance comes from Singleton<XBoxController>.
 */
using UnityEngine;

public class XBoxController
{
    // Mouse event Key
    private const int MOUSEEVENTF_LEFTDOWN = 0x02;
    private const int MOUSEEVENTF_LEFTUP = 0x04;
    private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
    private const int MOUSEEVENTF_RIGHTUP = 0x10;

    // Trigger 
    private float m_fPrevTriggerKeyValue;
    /// <summary>
    /// Both triggers share this one axis: the left-trigger checks look for +1 and the right-trigger
    /// checks look for -1.
    /// </summary>
    private float m_fCurrTriggerKeyValue;

    // DPad
    private float m_fCurrDPadValueHori;
    /// <summary>
    /// These prev/curr pairs are refreshed by Update_DPad so the release checks can see a value
    /// leave ±1.
    /// </summary>
    private float m_fPrevDPadValueHori;
    private float m_fCurrDPadValueVert;
    private float m_fPrevDPadValueVert;

    // Left Stick
    private float m_fMoveSpeedHorizen;
    /// <summary>
    /// Signed speeds set by Update_LeftStick. At most one of the two is nonzero at any time.
    /// </summary>
    private float m_fMoveSpeedVertical;

    // Delta Time
    private float m_fDeltaTime;
    public float MoveSpeedHorizen { get { return m_fMoveSpeedHorizen; } }
    public float MoveSpeedVertical { get { return m_fMoveSpeedVertical; } }
    /// <summary>
    /// Speeds from the previous Update_LeftStick call, copied before the new values are computed.
    /// </summary>
    public float m_pfMoveSpeedHorizen;
    public float m_pfMoveSpeedVertical;

    // Left stick lock
    private bool m_bStickTiltLockLeft = false;
    /// <summary>
    /// Each latch stays set while its direction stays past the threshold, so IsLeftStickTilted
    /// reports a tilt only once until the stick comes back.
    /// </summary>
    private bool m_bStickTiltLockRight = false;
    private bool m_bStickTiltLockUp = false;
    private bool m_bStickTiltLockDown = false;


    #region Singleton
    public static XBoxController GetInstance
    {
        get
        {
            return Singleton<XBoxController>.GetInstance;
        }
    }
    #endregion Singleton
    /// <summary>
    /// Each string must name an axis defined in the project's Input Manager, or Input.GetAxis
    /// throws.
    /// </summary>
    string m_strKeyNameTrigger = "3rd axis";
    string m_strKeyNameDPadHori = "6th axis";
    string m_strKeyNameDPadVert = "7th axis";
    string m_strKeyNameStickLeftX = "JoystickX";
    string m_strKeyNameStickLeftY = "JoystickY";

    /// <summary>
    /// The private constructor stops other code from creating instances with new, so callers go
    /// through GetInstance.
    /// </summary>
    private XBoxController()
    {
    }

    void Awake()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        // Call this once per frame. A second call in the same frame makes the previous and current
        // samples equal and hides every press and release edge.
        Update_LeftStick();
        Update_Trigger();
        Update_DPad();
    }
    public void Update_LeftStick()
    {
        m_pfMoveSpeedHorizen = m_fMoveSpeedHorizen;
        m_pfMoveSpeedVertical = m_fMoveSpeedVertical;

        float x = Input.GetAxis(m_strKeyNameStickLeftX);
        float y = Input.GetAxis(m_strKeyNameStickLeftY);

        // Keeps the last nonzero frame time, so a frame with deltaTime 0 does not zero out the
        // speeds.
        if(Time.deltaTime != 0)
           m_fDeltaTime = Time.deltaTime;

        // When both axes pass the 0.05 dead zone, the horizontal axis wins and the vertical is
        // zeroed. At 60 fps (deltaTime about 0.0167), a full tilt of 1 gives 2000 × 0.0167 ≈ 33.
        if (Mathf.Abs(x) >= 0.05f)
        {
             m_fMoveSpeedHorizen = x * m_fDeltaTime * 2000f;
            m_fMoveSpeedVertical = 0f;
        }
        else if (Mathf.Abs(y) >= 0.05f)
        {
            m_fMoveSpeedHorizen = 0f;
            m_fMoveSpeedVertical = y * m_fDeltaTime * 2000f;
        }
        else
        {
            m_fMoveSpeedHorizen = 0f;
            m_fMoveSpeedVertical = 0f;
        }
    }

    // 스틱을 기울인 순간 한 번만 true 를 반환함
    public bool IsLeftStickTilted( string _direction )
    {
        bool bTilted = false;

        // A speed beyond ±3 counts as a tilt, which at 60 fps needs an axis value above about
        // 0.09. U tests for a negative vertical speed and D for a positive one. Any other string
        // returns false.
        switch( _direction )
        {
            case "L":
                if (m_fMoveSpeedHorizen < -3f)
                {
                    // While latched the method returns false. The latch clears only when a call
                    // comes while the speed is back within 3, so callers must keep polling while
                    // the stick is released.
                    if (m_bStickTiltLockLeft)
                        return false;

                    bTilted = true;
                    m_bStickTiltLockLeft = true;
                }
                else
                    m_bStickTiltLockLeft = false;

                break;

            case "R":
                if (m_fMoveSpeedHorizen > 3f)
                {
                    if (m_bStickTiltLockRight)
                        return false;

                    bTilted = true;
                    m_bStickTiltLockRight = true;
                }
                else
                    m_bStickTiltLockRight = false;

                break;

            case "U":
                if (m_fMoveSpeedVertical < -3f)
                {
                    if (m_bStickTiltLockUp)
                        return false;

                    bTilted = true;
                    m_bStickTiltLockUp = true;
                }
                else
                    m_bStickTiltLockUp = false;

                break;

            case "D":
                if (m_fMoveSpeedVertical > 3f)
                {
                    if (m_bStickTiltLockDown)
                        return false;

                    bTilted = true;
                    m_bStickTiltLockDown = true;
                }
                else
                    m_bStickTiltLockDown = false;

                break;
        }

        return bTilted;
    }

    public bool IsEnableController()
    {
        // Only the count of reported joystick names matters here. The names themselves are not
        // checked.
        var strs = Input.GetJoystickNames();
        if (strs.Length > 0)
            return true;
        else
            return false;
    }

    #region Key state check
    /// <summary>
    /// All button checks read Joystick1 key codes, so only the first joystick is seen. GetKeyDown
    /// and GetKeyUp are true only in the frame where the state changes.
    /// </summary>
    private bool IsKeyDown( KeyCode eKeyCode )
    {
        return Input.GetKeyDown( eKeyCode );
    }

    private bool IsKeyPress( KeyCode eKeyCode )
    {
        return Input.GetKey( eKeyCode );
    }

    private bool IsKeyUp( KeyCode eKeyCode )
    {
        return Input.GetKeyUp( eKeyCode );
    }

    public bool IsKeyPress_Start()
    {
        return IsKeyPress( KeyCode.Joystick1Button7 );
    }

    public bool IsKeyDown_Start()
    {
        return IsKeyDown( KeyCode.Joystick1Button7 );
    }

    public bool IsKeyDown_A()
    {
        return IsKeyDown( KeyCode.Joystick1Button0 );
    }

    public bool IsKeyDown_B()
    {
        return IsKeyDown( KeyCode.Joystick1Button1 );
    }

    public bool IsKeyDown_X()
    {
        return IsKeyDown( KeyCode.Joystick1Button2 );
    }

    public bool IsKeyDown_Y()
    {
        return IsKeyDown( KeyCode.Joystick1Button3 );
    }

    public bool IsKeyUp_A()
    {
        return IsKeyUp( KeyCode.Joystick1Button0 );
    }

    public bool IsKeyUp_B()
    {
        return IsKeyUp( KeyCode.Joystick1Button1 );
    }

    public bool IsKeyUp_X()
    {
        return IsKeyUp( KeyCode.Joystick1Button2 );
    }

    public bool IsKeyUp_Y()
    {
        return IsKeyUp( KeyCode.Joystick1Button3 );
    }

    public bool IsKeyUp_LB()
    {
        return IsKeyUp( KeyCode.Joystick1Button4 );
    }

    public bool IsKeyUp_RB()
    {
        return IsKeyUp( KeyCode.Joystick1Button5 );
    }

    public bool IsKeyUp_Back()
    {
        return IsKeyUp( KeyCode.Joystick1Button6 );
    }

    public bool IsKeyUp_Start()
    {
        return IsKeyUp( KeyCode.Joystick1Button7 );
    }

    public bool IsKeyUp_RightStick()
    {
        return IsKeyUp( KeyCode.Joystick1Button9 );
    }

    public void Update_Trigger()
    {
        m_fPrevTriggerKeyValue = m_fCurrTriggerKeyValue;
        m_fCurrTriggerKeyValue = Input.GetAxis( m_strKeyNameTrigger );
    }

    /// <summary>
    /// Only a value of exactly 1.0 counts, so a partial pull such as 0.98 is neither a press nor a
    /// release here.
    /// </summary>
    public bool IsKeyDown_LeftTrigger()
    {
        // -1 ~ +1 값이 1 이 아닌 상태에서 1 되었을 때
        if (m_fPrevTriggerKeyValue != 1.0f && m_fCurrTriggerKeyValue == 1.0f)
            return true;
        else
            return false;
    }

    public bool IsKeyDown_RightTrigger()
    {
        // -1 ~ +1 값이 -1 이 아닌 상태에서 -1 되었을 때
        if (m_fPrevTriggerKeyValue != -1.0f && m_fCurrTriggerKeyValue == -1.0f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// True on the first Update_Trigger sample after the axis leaves +1, including a jump straight
    /// to -1 when the right trigger takes over.
    /// </summary>
    public bool IsKeyUp_LeftTrigger()
    {
        // -1 ~ +1 값이 1 인 상태에서 벗어났을 때
        if (m_fPrevTriggerKeyValue == 1.0f && m_fCurrTriggerKeyValue != 1.0f)
            return true;
        else
            return false;
    }

    public bool IsKeyUp_RightTrigger()
    {
        // -1 ~ +1 값이 -1 인 상태에서 벗어났을 때
        if (m_fPrevTriggerKeyValue == -1.0f && m_fCurrTriggerKeyValue != -1.0f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The &gt;= and &lt;= tests act like equality here, since axis values stay between -1 and 1.
    /// </summary>
    public bool IsKeyPress_LeftTrigger()
    {
        if (m_fCurrTriggerKeyValue >= 1.0f)
            return true;
        else
            return false;
    }

    public bool IsKeyPress_RightTrigger()
    {
        if (m_fCurrTriggerKeyValue <= -1.0f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The D-pad is read as two axes. Each release check below is true only for the one sample
    /// taken right after its axis leaves ±1.
    /// </summary>
    public void Update_DPad()
    {
        m_fPrevDPadValueHori = m_fCurrDPadValueHori;
        m_fCurrDPadValueHori = Input.GetAxis( m_strKeyNameDPadHori );
        m_fPrevDPadValueVert = m_fCurrDPadValueVert;
        m_fCurrDPadValueVert = Input.GetAxis( m_strKeyNameDPadVert );
    }

    public bool IsKeyUp_DPadLeft()
    {
        // -1 ~ +1 값이 -1 인 상태에서 벗어났을 때
        if (m_fPrevDPadValueHori == -1 && m_fCurrDPadValueHori != -1)
            return true;
        else
            return false;

    }

    public bool IsKeyUp_DPadRight()
    {
        // -1 ~ +1 값이 1 인 상태에서 벗어났을 때
        if (m_fPrevDPadValueHori == 1 && m_fCurrDPadValueHori != 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Up is +1 on this axis, the opposite sign from the stick's U direction.
    /// </summary>
    public bool IsKeyUp_DPadUp()
    {
        // -1 ~ +1 값이 1 인 상태에서 벗어났을 때
        if (m_fPrevDPadValueVert == 1 && m_fCurrDPadValueVert != 1)
            return true;
        else
            return false;
    }

    public bool IsKeyUp_DPadDown()
    {
        // -1 ~ +1 값이 -1 인 상태에서 벗어났을 때
        if (m_fPrevDPadValueVert == -1 && m_fCurrDPadValueVert != -1)
            return true;
        else
            return false;
    }

    #endregion Key state check
}
