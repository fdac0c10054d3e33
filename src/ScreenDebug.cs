/*
 * A persistent debug overlay, kept across scene loads and reachable through the static Instance,
 * with its canvas turned off at startup; it holds labels for FPS, resolution, aspect ratio and
 * PPI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDebug : MonoBehaviour
{
    public static ScreenDebug Instance;
    public float ratio;

    public Text Text_FPS;
    public Text Text_ScreenSize;
    public Text Text_Ratio;
    public Text Text_PPI;
    public Text Text_Debug;

    // 프레임 측정 주기
    private const float fpsMeasurePeriod = 0.5f;

    private int   m_FpsAccumulator = 0;
    private float m_FpsNextPeriod  = 0f;
    private int   m_CurrentFps     = 0;

    private const string display = "{0} FPS";

    void Awake()
    {
        Instance = this;

        DontDestroyOnLoad(this.gameObject);
        GetComponent<Canvas>().enabled = false;
    }

	void Start()
    {
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        // Width over height; for example, 1920 by 1080 gives about 1.78.
        ratio = (float)Screen.width / (float)Screen.height;
	}

	void Update()
    {
    }

    private void UpdateResolution()
    {
        // Uses the display's current resolution, which can differ from the Screen.width and
        // Screen.height used to compute ratio.
        Text_ScreenSize.text = Screen.currentResolution.width + " : " + Screen.currentResolution.height;
        Text_Ratio.text      = ratio.ToString();
        Text_PPI.text        = "PPI : " + Screen.dpi.ToString();
    }

    public void ShowDebugText(string text)
    {
    }
}
