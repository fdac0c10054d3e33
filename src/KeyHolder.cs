/*
 * Shows the gold, silver and bronze key icons, key indices 0, 1 and 2, for the main character
 * during a started game. Update turns on each hidden icon once its key is held and spawns a key
 * effect there. RefreshKeyholder sets all three directly, hiding unheld keys, without effects.
 * ResetKeyHolder hides all.
 */
using UnityEngine;


public class KeyHolder : MonoBehaviour {
    
	public GameObject keyGold;
	public GameObject keySilver;
	public GameObject keyBronze;
	private FXFactory _fxFactory;
	/// <summary>
	/// Looks up "FXFactory" by name on first use and caches it; if not found it returns null and
	/// retries next time.
	/// </summary>
	protected FXFactory fxFactory
	{
		get
		{
	        if (_fxFactory == null)
			{
				GameObject obj = GameObject.Find("FXFactory");
				if (obj != null)
				{
		          	_fxFactory = obj.GetComponent<FXFactory>();
		        }
		    }

		    return _fxFactory;
		}
	}

	public void ResetKeyHolder() {
		keyGold.SetActive(false);
		keySilver.SetActive(false);
		keyBronze.SetActive(false);
	}

	void Start () {
		ResetKeyHolder();
	}
	
	void Update() {
		GameContext gc = GameContext.GetInstance;

		if ( gc.isGameStart == false )
			return;

		if (gc.stage == null)
			return;

		// Once all three icons are shown the checks stop; Update never hides an icon, only
		// RefreshKeyholder or ResetKeyHolder do.
		if (keyGold.activeSelf == false || keySilver.activeSelf == false || keyBronze.activeSelf == false ) {
			Character character = gc.stage.mainCharacter;
			if ( character == null)
				return;

			if ( keyGold.activeSelf == false && character.IsGetKey(0) == true ) {
				keyGold.SetActive(true);
				fxFactory.CreateKeyEffect(keyGold.transform.position, 0, 2);
			}


			if ( keySilver.activeSelf == false && character.IsGetKey(1) == true ) {
				keySilver.SetActive(true);
				fxFactory.CreateKeyEffect(keySilver.transform.position, 1, 2);
			}


			if ( keyBronze.activeSelf == false && character.IsGetKey(2) == true ) {
				keyBronze.SetActive(true);
				fxFactory.CreateKeyEffect(keyBronze.transform.position, 2, 2);
			}
		}
	}

	public void RefreshKeyholder() {
		GameContext gc = GameContext.GetInstance;

		if ( gc.isGameStart == false )
			return;

		if (gc.stage == null)
			return;
		
		Character character = gc.stage.mainCharacter;
		if ( character == null)
			return;
		
		keyGold.SetActive(character.IsGetKey(0));
		keySilver.SetActive(character.IsGetKey(1));
		keyBronze.SetActive(character.IsGetKey(2));
	}
}
