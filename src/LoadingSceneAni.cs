/*
 * Drives the loading scene. Awake silences background music and hides the cursor. Start, run as a
 * coroutine, frees memory and loads whatever the static nextLoadScene asks for. The main menu is
 * loaded as a single scene. The in-game path loads the theme scene and adds "GamePlay", then
 * removes the old camera and this loader. INTRO matches no case, so nothing loads and the cursor
 * stays hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneAni : MonoBehaviour {
  public enum LoadScene {
    INTRO,
    MAINMENU,
    INGAME,
  };
  public static LoadScene nextLoadScene = LoadScene.MAINMENU;
  static LoadScene preLoadScene = LoadScene.INTRO;
  
  void Awake()
  {
    GameContext.GetInstance.Audio.OffBGM(0f);
		Cursor.visible = false;
  }
  
  public IEnumerator Start () {
    System.GC.Collect();
    Resources.UnloadUnusedAssets();
    
    switch(nextLoadScene) {
      case LoadScene.MAINMENU: {
        //LOG
        Debug.Log("<color=yellow>Loading MAINMENU</color>");
        
        //Load
        AsyncOperation ao = SceneManager.LoadSceneAsync("MainMenu");
        // Yields each frame until the load finishes; the yielded progress value is not used by
        // Unity.
        while (!ao.isDone) {
          yield return ao.progress;
        }
				Cursor.visible = true;
        
        break;
      }
      
      case LoadScene.INGAME: {
        //LOG
        Debug.Log("<color=yellow>Loading INGAME</color>");
        
        //MainCamera : 중복을 피하기 위해 옮긴후 삭제하는 식으로 카메라 이동
        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;

        // Kept alive through the scene switch so a camera exists during loading, then destroyed
        // below so it does not duplicate the loaded scene's camera.
        DontDestroyOnLoad(mainCamera);
        DontDestroyOnLoad(this.gameObject);

        //LoadScene
        GameContext gc = GameContext.GetInstance;
        // ThemeLevel is padded to two digits, e.g. 3 loads "theme03"; both loads must finish
        // before cleanup.
        AsyncOperation ao = SceneManager.LoadSceneAsync("theme" + gc.ThemeLevel.ToString("00"));
        AsyncOperation ao2 = Application.LoadLevelAdditiveAsync("GamePlay");
        while (!ao.isDone) {
          yield return ao.progress;
        }
        while (!ao2.isDone) {
       	  yield return ao2.progress;
        }

        //MainCamera : MainCamera 중복을 피하기 위함.
        DestroyImmediate(mainCamera);
        DestroyImmediate(this.gameObject);
        mainCamera = null;

				Cursor.visible = true;
        break;
      }
    }
    
    // Records the last requested scene.
    preLoadScene = nextLoadScene;
  }
}
