/*
 * Shows a skip button on the overlay camera's stage during the story cut scene, built from an SWF
 * clip. A click asks the StoryCutScene to skip once the clip has played past frame 2. Start sets
 * the button up once, and Update rescales it, positions it and checks for left mouse clicks every
 * frame. When stageLevel is 0 no button is created and Update returns at once.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class UniSwfSkipButton : MonoBehaviour
{

	private pumpkin.display.Stage stage;
	private MovieClip btn;
	private MovieClip skipText;

    public StoryCutScene scs;
    private bool isEnding = false;
    public MovieClipBehaviour light;
    public MovieClipBehaviour skip;
    private MovieClip MC_light;
    public float skipButtonScale = 780f;
    public float skipButtonY = 13.3f;

    [Range(0, 1)]
    public float multiplyRange = 1;
    public float ratioThreshold = 1.7f;

    private Vector3 originalScale = new Vector3(780f, 780f, 780f);
    private ScreenDebug SS;
    void Awake()
    {
        SS = ScreenDebug.Instance;
    }

    void Start()
    {

		if(MovieClipOverlayCameraBehaviour.instance == null) {
			Debug.LogError("Failed to get MovieClipOverlayCameraBehaviour, ensure its attached to the MainCamera");
			return;
		}

        if(GameContext.GetInstance.stageLevel == 0) {
            print("Ending - no skip button");
            isEnding = true;
            return;
        }

		stage = MovieClipOverlayCameraBehaviour.instance.stage;

		btn = skip.loadMovieClip( "StreamingAssets/SkipIntroButton.swf:skipIntro" );
		skipText = btn.getChildByName( "skipText" ) as MovieClip;
		btn.mouseChildrenEnabled = false;

		// The script on frame 2 stops the clip there and holds it until a click calls play again.
		btn.addFrameScript( 2, onAdded );

		stage.addChild( btn );

        skipText.gotoAndStop(StoryCutScene.GetLanguageLabel());
    }

    void Update()
    {
        if (isEnding) return;

        // Scale follows screen width: a screen 1560 pixels wide with skipButtonScale 780 draws the
        // button at scale 2.
        btn.scaleX = btn.scaleY = Screen.width / skipButtonScale;
        btn.x = Screen.width / 2 - btn.srcWidth / 2f;
        // With the default 13.3, a screen 720 pixels high adds about 54 pixels below half the
        // clip's source height.
        btn.y = btn.srcHeight/2f + Screen.height/ skipButtonY;

        if (Input.GetMouseButtonDown(0))
        {
            print("Play Button");
			btn.play();

            if(btn.currentFrame > 2)
                scs.onMovieSkip();

        }
    }

	private void onAdded( CEvent e )
	{
        (e.currentTarget as MovieClip).stop();
    }

}
