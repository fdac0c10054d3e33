using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// 게임이 처음 시작될때
/// </summary>
public class StartScene : MonoBehaviour {

    bool isInit = false;

    void Awake () {
    }

    // Use this for initialization
    void Start () {

        // 게임 타입 셋팅 해 주시고..
        GameContext.GetInstance.InitGameContext();
        isInit = true;

        // Both coroutines start on the same frame; AddScene does not wait for Init to finish.
        StartCoroutine( Init() );
        StartCoroutine( AddScene() );
	}

    public IEnumerator Init()
    {
        // 이런 저런 초기화 작업을..
        var factory = GameContext.GetInstance;
        yield return 0;
    }

    public IEnumerator AddScene()
    {
        AsyncOperation ao;

        // 오브젝트 팩토리 씬을 로드하고..
        ao = SceneManager.LoadSceneAsync("ObjectFactory", LoadSceneMode.Additive);
        while( !ao.isDone ) {
            yield return ao.progress;
        }
        // 팩토리 씬을 로드하고..
        ao = SceneManager.LoadSceneAsync("Factories", LoadSceneMode.Additive);
        while (!ao.isDone) {
            yield return ao.progress;
        }

        // 인트로 시나리오 보여주는 환경 설정
        GameContext.GetInstance.isPlayStart = true;
        GameContext.GetInstance.FirstStoryCut = true;

        // 타이틀 씬을..
        ao = SceneManager.LoadSceneAsync("StoryCutScene");
        while (!ao.isDone) {
            yield return ao.progress;
        }

        yield return 0;
    }

}
