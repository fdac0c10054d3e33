/*
 * Bootstrap: resets the shared GameContext, persists across scenes, then asynchronously loads the
 * MapTool scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapToolData : MonoBehaviour {

    public bool bubbleTest;

	private void Awake ()
    {
        GameContext.GetInstance.InitGameContext();
        DontDestroyOnLoad(this.gameObject);
        SceneManager.LoadSceneAsync("MapTool");
	}
}
