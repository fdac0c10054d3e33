using UnityEngine;

public class FXFactory : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Kept across scene loads; the last FXFactory to wake overwrites Instance.
        DontDestroyOnLoad(this);
        Instance = this;
	}

    public GameObject[] RoomObjectEffects;
    public GameObject[] RoomEffects;
    // Slots of RoomEffects that the numbered callers (0-6, 8-12, 14, 15) leave free.
    public enum RoomEffectType { ExplosionSmoke = 7, UnlockGold = 16, UnlockSilver = 17, UnlockBronze = 18 }
    public GameObject[] InGameUIEffects;
    public GameObject[] MainMenuUIEffects;

    public Material[] RoomWalls;
    public Shader[] Shaders;

    public Texture BombTex;
    public static FXFactory Instance;

    /// <summary>
    /// 키타입에따른 효과 만드는 것
    /// </summary>
    /// <param name="createPosition">Create position.</param>
    /// <param name="keyType">Key type.</param>
    /// <param name="eventMode">Event mode.</param>
    public GameObject CreateKeyEffect(Vector3 createPosition ,int keyType ,int eventMode)
    {
        // 키타입, 이벤트모드(0:기믹, 1:증오, 2:슬픔) 에따른 이펙트를 리턴한다.
        return Instantiate(RoomObjectEffects[3*keyType + eventMode], createPosition, Quaternion.identity) as GameObject;
    }

    public GameObject CreateExplodeToMarionetteEffect(Vector3 cretePosition)
    {
        // Index 9 follows the nine key effects and must stay there.
        return Instantiate(RoomObjectEffects[9], cretePosition, Quaternion.identity) as GameObject;
    }

    public void SetBlackenAnn() {

			Character player = GameContext.GetInstance.stage.mainCharacter.gameObject.GetComponent<Character>();

			// Assumes the body and eye renderer arrays hold at least two entries each, and every
			// listed material has a _BombTex property.
			for ( int i = 0; i < 2; i++ ) {
				player.renderBody[i].material.SetTexture("_BombTex", BombTex);
				player.renderEye[i].material.SetTexture("_BombTex", BombTex);
			}

			player.renderFace.material.SetTexture("_BombTex", BombTex);
    }
}
