/*
 * GameContext holds the game's session-wide state behind Singleton<GameContext>: settings loaded
 * from SaveDataManager, the current and last-played theme and stage levels, per-stage flags, the
 * active Stage, and helper components. The constructor creates GameObjects carrying
 * GameContextWorker, UIButtonController and AudioManager, and keeps a snapshot of the screen
 * resolutions. InitGameContext must run next, because it creates the text and data objects that
 * InitCurrentLanguage fills. InitIngame prepares each stage play, RestartStage and NextStage build
 * a fresh GameField, and Update forwards the frame delta to the stage. ResetGameContext returns
 * most fields to their start values.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading;


public class GameContext
{

    /// <summary>
    /// IsPause puts Time.timeScale back to this value when unpausing. It is static and not
    /// readonly, so changing it changes the speed every later unpause restores.
    /// </summary>
    public static float DEFAULT_TIME_SCALE = 1.0f; // 평상시 시간 경과 속도

    public string BUILD_VERSION = "Steam";
	/// <summary>
	/// Filled once in the constructor from Screen.resolutions. SetAvailableResolution sorts these
	/// entries into the three aspect lists below.
	/// </summary>
	private Resolution[] resolutions ;

	private Mutex m_Mutex;
	private List<Vector2> Res16to12;
	private List<Vector2> Res16to10;
	private List<Vector2> Res16to9;

    public GameContextWorker gcWorker; //GameContext 객체가 일을 시키고자 하는 Worker객체
    private AudioManager _audio; //싱글톤 객체 캐싱

    private UIButtonController buttonController;

    /// <summary>
    /// These static settings are loaded from save data in InitGameContext, so they hold their
    /// defaults until that runs.
    /// </summary>
    public static int m_nCurrBGMVolumeStep = 2;    // BGM볼륨 스텝 확인
    public static int CurrSEVolumeStep = 2;        // SE볼륨 스텝 확인
	/// <summary>
	/// RefreshScreenSize reads this step: 0, 1 and 2 select DPI scaling factors 1.0, 0.75 and 0.5.
	/// </summary>
	public static int m_nCurrScreenSizeStep = 0;
	public static bool isVibrationOn;
	public static bool isAutoLoginOn = false;

    /// <summary>
    /// The current theme and stage levels. RestartStage and NextStage build the GameField from
    /// these values.
    /// </summary>
    private int _themeLevel = 1;
    public int stageLevel = 1;
    private int _layerLevel = 0;

    private GameScore gameScore;

    private ZoomState _zoom = ZoomState.NoZoom;
    /// <summary>
    /// Both InitIngame and ResetGameContext set this back to 3.
    /// </summary>
    private int _puzzleCount = 3;
    private bool _eventOnOff = false;
    private bool _annBombUse = false;
    private bool _annBrowse = false;

    private bool _talkBubbleOnOff = false;
    private bool _interBubbleOnOff = true;


    private int _activatedRoomCount = 0;

    /// <summary>
    /// RestartStage and NextStage replace this with a new GameField. ResetGameContext sets it to
    /// null.
    /// </summary>
    private Stage _stage = null;

    private bool _isGameStart = false;
    private bool _isPause = false;

    private bool _notFirst = false;
    public bool isAllRoomInPlace = false;

    public StagePlayingLog playLog = new StagePlayingLog();
    public bool isFirstPlay = true;

    private int _playedThemeLevel = 1;
    private int _playedStageLevel = 1;

    private int _autoSelectingMansion = 0;
    private bool _showUnderworldBtnEffect = false;

    private UITextData uiText;
    public StageName stageName; //맨션과 층 이넘을 보고, 텍스트데이터로 읽어드림 //스트링풀에서 읽어드림

    public SlideRooms slideRooms = new SlideRooms();

    private bool _touchDevice = false;

    /// <summary>
    /// InitIngame sets this to true whenever a costume other than DEFAULT is worn.
    /// </summary>
    private bool freeCostumeItem = false;

    // 코스튬
    HeroCostume costume = HeroCostume.DEFAULT;

    private UsableItems usableItems;
    private RecomendItem recomenedItemInfo;


    public StageEventData eventData;
    public bool iapEventStart = false;


    private bool _cs_notice = false;    // 친절한 아이템 안내.
    private bool _gms_notice = false;    // 지니의 힙 알림.
    public bool itemFailureNotice = false;  //아이템 사용 부족 알림
    public bool inGameShopOpened = false;   //인게임 상점에 사용할 변수 

    public LanguageState currentLanguage;   // 현재 게임의 언어세팅

    public StageEndData endData;        //엔딩 및 스태프 용 데이터
    public TrophyData trophyData;       //트로피 데이터 
    public BuyProcess ItemBuyProcess = BuyProcess.BUY_UNPROCESSED; // 구매 결제 프로세스
    public bool iapCoinProcess = false; // 코인 클릭시 구매 처리를 해줄 것인가.

    public bool AnnRotateRoom = false;   // oldBrowse 안내용

    // 이름 패턴 버튼 조작에 필요합니다.
    private bool m_bIsUnderWorld = false;
    private bool m_bIsBackFromInGame = false;
    private bool m_bIsConnectGamePad = false;

    public bool isPlayStart;
    public bool FirstStoryCut;
    public bool isIntroPlayed;

    public IAPItem usedIapItem = IAPItem.NoItem; // 유료 아이템 사용 여부 체크

    // 싱글톤 구현
    public static GameContext GetInstance
    {
        get
        {
            // The constructor is private, so code outside this class reaches the instance only
            // through this property.
            return Singleton<GameContext>.GetInstance;
        }
    }

    // 게임 데이터 초기화
    private GameContext()
    {
        // 외부 클래스 인스턴스 선언
        //  GameContextWorker
        //  UIButtonController
        //  AudioManager
        GameObject gCWorker = new GameObject("GameContextWorker");
        gcWorker = gCWorker.AddComponent<GameContextWorker>();

        GameObject bController = new GameObject("UIButtonController");
        buttonController = bController.AddComponent<UIButtonController>();

        // AudioPlayer 객체 추가, 초기화 전 추가.
        GameObject audio = new GameObject("AudioPlayer");
        _audio = audio.AddComponent<AudioManager>();

        _touchDevice = false;

		// A snapshot taken at construction. Later display changes are not reflected here.
		resolutions = Screen.resolutions ;
    }



    // 게임 콘텍스트에서만 쓰는 텍스트 데이타 클래스, uitextdata를 private로 선언했기에 중복으로 선언됐던 것을 하나로 줄임
    public void InitGameContext()
    {
        // These objects must exist before InitCurrentLanguage runs below, because it calls
        // ReadFileManual or ContentOptimizeManual on uiText, stageName, eventData, endData and
        // trophyData. Calling it earlier would dereference null fields.
        recomenedItemInfo = new RecomendItem();
        usableItems = new UsableItems();

        uiText = new UITextData();
        stageName = new StageName();
        eventData = new StageEventData();
        endData = new StageEndData();
        trophyData = new TrophyData();
		gameScore = new GameScore();

        //Caching-->>
        SaveDataManager saveData = SaveDataManager.GetInstance;

        InitCurrentLanguage();
        SetGameQuality();                   //게임 퀄리티 설정 

        // This reads from the same SaveDataManager instance that is cached in saveData.
        m_nCurrScreenSizeStep = SaveDataManager.GetInstance.GetScreenSizeState();

        m_nCurrBGMVolumeStep = saveData.GetBGMState();
        CurrSEVolumeStep = saveData.GetSEState();
		isVibrationOn = saveData.GetVibrationState();
		isAutoLoginOn = saveData.GetAutoLoginState();

        //플레이 레벨 정보 갱신
        PlayedThemeLevel = saveData.GetLastPlayTheme();
        PlayedStageLevel = saveData.GetLastPlayLevel();

        ThemeLevel = PlayedThemeLevel;
        stageLevel = PlayedStageLevel;
    }

    private void SetAvailableResolution(){
		Debug.Log("SetAvailableResolution called");
		Res16to12 = new List<Vector2>();
		Res16to10 = new List<Vector2>();
		Res16to9 = new List<Vector2>();

		foreach (var res in resolutions){
			Debug.Log(res.width + "x" + res.height);

			// res.width / 16 is integer division, and _width and _height then divide by that
			// quotient. For example, 1920x1080 gives 120, then 16 and 9, and goes to Res16to9.
			// 1680x1050 gives 105, then 16 and 10. A width such as 1366 gives 85 and 1366/85 ≈
			// 16.07, so it matches no list.
			float _divby = res.width / 16;
			float _width = res.width / _divby;
			float _height = res.height / _divby; // can vary

			Debug.Log(_width + " : " + _height);

			if (_width == 16 && _height == 12)
				Res16to12.Add(new Vector2(res.width, res.height));
			else if (_width == 16 && _height == 10)
				Res16to10.Add(new Vector2(res.width, res.height));
			else if (_width == 16 && _height == 9)
				Res16to9.Add(new Vector2(res.width, res.height));
		}

		foreach(var res in Res16to12){
			Debug.Log("16:12 = " + res);
		}
		foreach(var res in Res16to10){
			Debug.Log("16:10 = " + res);
		}
		foreach(var res in Res16to9){
			Debug.Log("16:9 = " + res);
		}
	}

	public void RefreshScreenSize()
	{
		// Any step outside 0–2 leaves the current DPI factor unchanged.
		switch(GameContext.m_nCurrScreenSizeStep)
		{
			case 0:
                QualitySettings.resolutionScalingFixedDPIFactor = 1.0f;
                break;
			case 1:
                QualitySettings.resolutionScalingFixedDPIFactor = 0.75f;
                break;
			case 2:
                QualitySettings.resolutionScalingFixedDPIFactor = 0.5f;
                break;
		}
	}

    /// <summary>
    /// Only the current and played levels are reset here. ResetGameContext also clears all
    /// per-stage flags.
    /// </summary>
    public void ResetPlayedStageInfo()
    {
        _themeLevel = 1;
        stageLevel = 1;
        _playedThemeLevel = 1;
        _playedStageLevel = 1;
    }


    // GameContext에서 관리하는 변수들 초기화-->>
    public void ResetGameContext()
    {
        // Clears the button controller's data along with this class's own fields.
        buttonController.InitData();
        _themeLevel = 1;
        stageLevel = 1;
        costume = HeroCostume.DEFAULT;
        freeCostumeItem = false;
        _layerLevel = 0;
        _zoom = ZoomState.NoZoom;
        _puzzleCount = 3;
        _eventOnOff = false;
        _annBombUse = false;
        _annBrowse = false;
        _talkBubbleOnOff = false;
        _interBubbleOnOff = true;
        _activatedRoomCount = 0;
        _stage = null;
        _isGameStart = false;
        _isPause = false;
        _notFirst = false;
        isAllRoomInPlace = false;
        playLog.InitLog();

        _playedThemeLevel = 1;
        _playedStageLevel = 1;

        _cs_notice = false;
        _gms_notice = false;
        itemFailureNotice = false;
        inGameShopOpened = false;
        ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;
        iapCoinProcess = false;
        AnnRotateRoom = false;

        InitCurrentLanguage();
        // InitCurrentLanguage reloads all text first, and then the font is switched to match. A
        // GameObject named FontFactory with a LocalizeStringData component must be in the scene,
        // because GameObject.Find returns null when nothing matches.
        GameObject.Find("FontFactory").GetComponent<LocalizeStringData>().SetFont(this.currentLanguage);
    }
    
    // 시스템 언어 기준 언어 세팅
    private void InitCurrentLanguage()
    {
        SaveDataManager saveData = SaveDataManager.GetInstance;

        currentLanguage = saveData.GetGameLanguage();
        
        // A saved value of English_US_Auger triggers detection from Application.systemLanguage.
        // Any system language not listed maps to English, for example Italian. The result is
        // saved, so later calls use it directly.
        if(currentLanguage == LanguageState.English_US_Auger)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    currentLanguage = LanguageState.French;
                    break;
                case SystemLanguage.German:
                    currentLanguage = LanguageState.German;
                    break;
                case SystemLanguage.Korean:
                    currentLanguage = LanguageState.Korean;
                    break;
                case SystemLanguage.Japanese:
                    currentLanguage = LanguageState.Japanese;
                    break;
                case SystemLanguage.ChineseSimplified:
                    currentLanguage = LanguageState.Chinese_Sim;
                    break;
                case SystemLanguage.ChineseTraditional:
                    currentLanguage = LanguageState.Chinese_Tra;
                    break;
                case SystemLanguage.Spanish:
                    currentLanguage = LanguageState.Spanish;
                    break;
                default:
                    currentLanguage = LanguageState.English;
                    break;
            }

            saveData.SetGameLanguage(currentLanguage);
        }

        
        

        // Every call reloads all five text sets, even when the language did not change.
        UIText.ReadFileManual(this.currentLanguage); // 우측 하단 설명 텍스트 불러오기.
        stageName.ReadFileManual(this.currentLanguage); // 층 이름 텍스트 불러오기.
        eventData.ReadFileManual(this.currentLanguage); // 이벤트 텍스트 불러오기.
        endData.ContentOptimizeManual(this.currentLanguage);    // 엔드 및 스태프 텍스트 콘텐츠 최신화.
        trophyData.ContentOptimizeManual(this.currentLanguage); // 트로피 및 스태프 텍스트 콘텐츠 최신화.
    }

    // 게임의 상황에 따라 퀄리티를 조정한다.
    private void SetGameQuality()
    {
        //windows, linux, mac 그래픽 설정.
        Shader.globalMaximumLOD = 300;

        //모바일 그래픽 설정.
        // 구간별 최적화가 불가능하여 하향으로 박음.
        QualitySettings.maximumLODLevel = 0;

        //무지개 벽지 그래픽 조정을 위해....
        BlendShapeControl.repeatRating = 0.3333f;
    }

    public void SetIsAllRoomInPlace(bool value)
    {
        // stage is dereferenced before the flag is stored, so a stage must already be set.
        stage.OnResetWoodenDolls();
        isAllRoomInPlace = value;
    }

    /// <summary>
    /// Called on entering a stage. It clears the pause and start flags, restores three puzzles,
    /// grants the free costume view when a non-default costume is worn, resets the score, and
    /// starts the BGM chosen from ThemeLevel.
    /// </summary>
    public void InitIngame(bool _isFirstPlay = true)
    {
        _isPause = false;
        _isGameStart = false;
        isAllRoomInPlace = false;

        isFirstPlay = _isFirstPlay;

		Debug.Log( "[GameContext] isFirstPlay : " + isFirstPlay.ToString() );

        _puzzleCount = 3;       

        if (costume != HeroCostume.DEFAULT)
        {
            // 스토리 모드 시 무료로 보기가 적용.
            freeCostumeItem = true;
        }
        else
            freeCostumeItem = false;
		
		
		string title = "";
		// Themes 1 and 99 share one track, 2–4 each have their own, and 5–8 share one. Any other
		// value, such as 0, plays the title track.
		switch (ThemeLevel) { // 각 배경음 적용.
			case 1: // 입학식
			case 99:
				title = "Rooms_Spring";
				break;
			case 2: // 여름
                title = "Rooms_Summer";
				break;
			case 3: // 가을
                title = "rooms_autumn"; 
				break;
			case 4: // 겨울
                title = "Rooms_Winter";
				break;
			case 5: // 폐허
			case 6:
			case 7:
			case 8:
                title = "Rooms The Mansion basement";
				break;
			default: //그 외 타이틀씬
                title = "rooms_title";
				break;
		}
        // 초기화 시 게임 점수 초기화.
        gameScore.ResetScore();
        // 스테이지 돌입 시 bgm 재생.
        this.Audio.PlayBGM(title, true);
	}

    //BIND - 외부에서 참조하기 위하여 필요한 함수
    public Stage stage
    {
        get
        {
            return _stage;
        }
        set
        {
            _stage = value;
        }
    }

    public bool isGameStart
    {
        get
        {
            return _isGameStart;
        }
        set
        {
            _isGameStart = value;
        }
    }

    /// <summary>
    /// The current stage is dropped and a GameField is built from the current theme and stage
    /// level, then reset. The method always returns true.
    /// </summary>
    public bool RestartStage()
    {
        stage = null;
        stage = new GameField(_themeLevel, stageLevel);
        ((GameField)stage).ResetGame(true);
        return true;
    }

    /// <summary>
    /// Identical to RestartStage. It does not change stageLevel, so the caller must set the next
    /// level before calling.
    /// </summary>
    public void NextStage()
    {
        stage = null;
        stage = new GameField(_themeLevel, stageLevel);
        ((GameField)stage).ResetGame(true);

    }

    public IAPItem[] GetPlayStageRecomendItem(int theme = 0, int stage = 0)
    {
        // Only when both arguments are 0 are the current levels used. If only one is 0, it is
        // passed on as 0.
        if (theme == 0 && stage == 0)
        {
            theme = ThemeLevel;
            stage = stageLevel;
        }

        return recomenedItemInfo.GetRecomendItem(theme, stage);
    }

    public IAPItem[] GetPlayStageUsableItem()
    {
        // Looks up items for the current theme and stage level through UsableItems rather than
        // RecomendItem.
        return usableItems.GetRecomendItem(ThemeLevel, stageLevel);
    }

    public void GameSave()
    {
        // The audio state is written before SaveDataManager persists the save data.
        _audio.SaveAudioState();
        SaveDataManager.GetInstance.Save();
    }

    public bool IsPause
    {
        get { return _isPause; }
        // Pausing sets Time.timeScale to 0. It also switches iTween to real time so tweens keep
        // moving while scaled time is frozen. Unpausing restores DEFAULT_TIME_SCALE and scaled
        // tweens.
        set
        {
            _isPause = value;
            iTween.Defaults.useRealTime = value;
            
            if(_isPause)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = DEFAULT_TIME_SCALE;
            }
        }
    }

    /// <summary>
    /// 매시간 마다 게임 스탯이 호출하는 update입니다.
    /// </summary>
    public void Update(float delta)
    {
        // The stage is updated only while one is set. The caller supplies the delta.
        if (stage) stage.Update(delta);
    }

    public bool InterBubbleOnOff
    {
        get { return _interBubbleOnOff; }
        set { _interBubbleOnOff = value; }
    }

    public bool TalkBubbleOnOff
    {
        get { return _talkBubbleOnOff; }
        set { _talkBubbleOnOff = value; }
    }

    public ZoomState Zoom
    {
        get { return _zoom; }
        set { _zoom = value; }
    }

    public bool AnnBrowse 
    {
        get { return _annBrowse; }
        set { _annBrowse = value; }
    }

    public bool AnnBombUse 
    {
        get { return _annBombUse; }
        set { _annBombUse = value; }
    }
    public bool EventOnOff
    {
        get { return _eventOnOff; }
        set { _eventOnOff = value; }
    }
    

    public int PuzzleCount
    {
        get { return _puzzleCount; }
        set { _puzzleCount = value; }
    }

    public int ThemeLevel
    {
        get { return _themeLevel; }
        set
        {
            // Assigns only when the value differs, which ends in the same state as a plain
            // assignment.
            if (_themeLevel != value)
            {
                _themeLevel = value;
            }
        }
    }

    public int ActivatedRoomCount
    {
        get { return _activatedRoomCount; }
        set { _activatedRoomCount = value; }
    }

    public int LayerLevel
    {
        get { return _layerLevel; }
        set { _layerLevel = value; }
    }

    public HeroCostume WearsCostume
    {
        get { return costume; }
        set { costume = value; }
    }


    /// <summary>
    /// Stays null until InitGameContext creates the score object.
    /// </summary>
    public GameScore GameScore
    {
        get { return gameScore; }
    }

    /// <summary>
    /// Loaded from save data in InitGameContext and reset to 1 by both reset methods.
    /// </summary>
    public int PlayedThemeLevel
    {
        get { return _playedThemeLevel; }
        set { _playedThemeLevel = value; }
    }

    public int PlayedStageLevel
    {
        get { return _playedStageLevel; }
        set { _playedStageLevel = value; }
    }

    public int AutoSelectingMansion
    {
        get { return _autoSelectingMansion; }
        set { _autoSelectingMansion = value; }
    }

    public bool ShowUnderworldBtnEffect
    {
        get { return _showUnderworldBtnEffect; }
        set { _showUnderworldBtnEffect = value; }
    }


    public bool NotFirstPlayed
    {
        get { return _notFirst; }
        set { _notFirst = value; }
    }

    public UITextData UIText
    {
        get { return uiText; }
    }

    public AudioManager Audio
    {
        // The AudioManager component created in the constructor. It is never replaced afterwards.
        get { return _audio; }
    }


    public bool FreeCostumeItem
    {
        get { return freeCostumeItem; }
        set{ freeCostumeItem = false; }
    }


    public UIButtonController UIButtonController
    {
        get{ return buttonController; }
    }

    public bool IsUnderWorld
    {
        get { return m_bIsUnderWorld; }
        set { m_bIsUnderWorld = value; }
    }

    public bool IsBackFromInGame
    {
        get { return m_bIsBackFromInGame; }
        set { m_bIsBackFromInGame = value; }
    }

    public bool IsGamePadConnected
    {
        get { return m_bIsConnectGamePad; }
        set { m_bIsConnectGamePad = value; }
    }
}
