/*
 * Sizes a secondary orthographic camera to the background walls and keeps it in step with the main
 * camera's zoom. StartDepthCamera turns on per-frame sizing from four wall transforms.
 * EndDepthCamera stops that sizing after one second and records the size as the normal zoom size.
 * Each frame the camera sits at the origin at fixedSize when unzoomed, or follows the main camera
 * otherwise. DepthCameraSizeChangeByZoom animates the size toward the full-zoom or normal size and
 * sets QualitySettings.maximumLODLevel.
 */
using UnityEngine;
using System.Collections;

public class DepthCamera : MonoBehaviour {
    /// <summary>
    /// fixedSize starts at 40 and is replaced by the wall-based size whenever sizing runs.
    /// </summary>
    float fullZoomSize = 25f;
    float fixedSize = 40f;


    Transform myTrans;
    Camera myCamera;
    float normalZoomSize;
    /// <summary>
    /// Stays true after a zoom animation until the follow sees NoZoom again.
    /// </summary>
    bool zoomSizeByChange;


    Transform BGWall_D;
    Transform BGWall_L;
    Transform BGWall_R;
    Transform BGWall_U;
    bool cameraWork;
    

	
    void Awake()
    {
        Initialization();
    }

    void Start()
    {
        // Sets the LOD ceiling to 1 when unzoomed or when it was 0. Only the full-zoom animation
        // sets level 0.
        if (GameContext.GetInstance.Zoom == ZoomState.NoZoom || QualitySettings.maximumLODLevel == 0)
        {
            QualitySettings.maximumLODLevel = 1;
        }
    }
	// Update is called once per frame
	void Update () {
        if (cameraWork)
        {
            CameraSizeChanges();
        }


        FollowDepthCameraToMainCamera();
	}

    #region member method
    void Initialization()
    {
        myTrans = transform;
        myCamera = GetComponent<Camera>();

        // These paths must exist when Awake runs.
        BGWall_D = GameObject.Find("BackGround/BGWalls1/BGWall_D").transform;
        BGWall_R = GameObject.Find("BackGround/BGWalls1/BGWall_R").transform;
        BGWall_L = GameObject.Find("BackGround/BGWalls1/BGWall_L").transform;
        BGWall_U = GameObject.Find("BackGround/BGWalls1/BGWall_U").transform;
    }

    void CameraSizeChanges()
    {
        // Takes the larger of the vertical span divided by 2.5 and the horizontal span divided by
        // 4, so both spans fit. Example: spans of 50 and 100 give 20 and 25, so the size is 25.
        float tileVal = Mathf.Abs(BGWall_D.position.y - BGWall_U.position.y) / 2.5f;
        float tileWidth = Mathf.Abs(BGWall_L.position.x - BGWall_R.position.x) / 4f;

        if (tileVal > tileWidth)
        {
            myCamera.orthographicSize = tileVal;
        }
        else
        {
            myCamera.orthographicSize = tileWidth;
        }

        fixedSize = myCamera.orthographicSize;
    }

    void FollowDepthCameraToMainCamera()
    {
        if (GameContext.GetInstance.Zoom == ZoomState.NoZoom)
        {
            zoomSizeByChange = false;
            if (myCamera.orthographicSize != fixedSize)
            {
                myCamera.orthographicSize = fixedSize;
            }

            // The unzoomed view stays fixed at the origin, keeping only its own z.
            myTrans.position = new Vector3(0, 0, myTrans.position.z);
        }
        else
        {
            Vector3 tempDepthPos = Camera.main.transform.position;
            tempDepthPos.z = myTrans.position.z;

            myTrans.position = tempDepthPos;
            // While zoomed, the follow sets 1.2 times the base size every frame unless
            // CameraSizeChange animates the size for the zoom state.
            if (!zoomSizeByChange)
            {
                myCamera.orthographicSize = fixedSize * 1.2f;
            }
        }
    }

    #endregion

    public void DepthCameraSizeChangeByZoom(ZoomState state)
    {
        // For any other state the follow keeps setting 1.2 times fixedSize every frame.
        zoomSizeByChange = state == ZoomState.FullZoom || state == ZoomState.In || state == ZoomState.Out;
        StartCoroutine(CameraSizeChange(state));
    }

    public void StartDepthCamera()
    {
        StartCoroutine(CameraEnable(true));
    }

    public void EndDepthCamera()
    {
        StartCoroutine(CameraEnable(false));
    }

    IEnumerator CameraEnable(bool onoff)
    {
        // Turning on takes effect at once. Turning off lets sizing run one more second, then
        // stores the final size as the In and Out target.
        if (onoff)
        {
            cameraWork = true;
            yield return 0;
        }
        else
        {
            yield return new WaitForSeconds(1);
            cameraWork = false;
            normalZoomSize = myCamera.orthographicSize;
        }
    }

    IEnumerator CameraSizeChange(ZoomState state)
    {
        switch(state)
        {
            case ZoomState.In:
            case ZoomState.Out:
                {
                    // Each step is a tenth of the starting gap, so the size arrives in about ten
                    // frames. The loop only grows the size, so a size already at or above normal
                    // snaps straight to it.
                    float val = Mathf.Abs(myCamera.orthographicSize - normalZoomSize) / 10;
                    while (myCamera.orthographicSize < normalZoomSize)
                    {
                        myCamera.orthographicSize += val;
                        yield return new WaitForEndOfFrame();
                    }
                    QualitySettings.maximumLODLevel = 1;
                    myCamera.orthographicSize = normalZoomSize;
                }
                break;
            case ZoomState.FullZoom:
                    {
                        // Example: starting from 40 the step is 1.5, reaching 25 after ten frames;
                        // the final assignment removes any overshoot.
                        float fullVal = Mathf.Abs(myCamera.orthographicSize - fullZoomSize) / 10;
                        while (myCamera.orthographicSize > fullZoomSize)
                        {
                            myCamera.orthographicSize -= fullVal;
                            yield return new WaitForEndOfFrame();
                        }
                        QualitySettings.maximumLODLevel = 0;
                        myCamera.orthographicSize = fullZoomSize;

                    }
                    break;
            default:
                break;
        }
        yield return 0;
    }


}
