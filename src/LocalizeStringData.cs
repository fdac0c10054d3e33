/*
 * Selects the UI font prefab and the global ScaleFont.FONT_SCALE for a language; InterBubble reads
 * UILabelFont from the "FontFactory" object. Start keeps the component across scene loads and
 * applies GameContext's current language.
 */
using UnityEngine;

public class LocalizeStringData : MonoBehaviour {

	public GameObject UILabelFont;

	public const float SCALE_JAPANESE = 1.3f;
	public const float SCALE_KOREAN = 0.9f;
	public const float SCALE_CHINESE = 1.2f;
	public const float SCALE_ENGLISH = 1f;

	/// <summary>
	/// Russian, French, German and any unlisted language share the English font and scale 1; the
	/// "as" cast leaves UILabelFont null if the loaded asset is not a GameObject.
	/// </summary>
	public void SetFont(LanguageState lst) {
		switch (lst) {
		case LanguageState.English:
		case LanguageState.Russian:
		case LanguageState.French:
		case LanguageState.German:
        ScaleFont.FONT_SCALE = SCALE_ENGLISH;
			UILabelFont = Resources.Load("Languages/font_English") as GameObject;
			break;
		case LanguageState.Korean:
        ScaleFont.FONT_SCALE = SCALE_KOREAN;
			UILabelFont = Resources.Load("Languages/font_Korean") as GameObject;
			break;
		case LanguageState.Japanese:
        ScaleFont.FONT_SCALE = SCALE_JAPANESE;
			UILabelFont = Resources.Load("Languages/font_Japanese") as GameObject;
			break;
		case LanguageState.Chinese_Sim:
		case LanguageState.Chinese_Tra:
        ScaleFont.FONT_SCALE = SCALE_CHINESE;
			UILabelFont = Resources.Load("Languages/font_Chinese") as GameObject;
			break;
		default:
        ScaleFont.FONT_SCALE = SCALE_ENGLISH;
			UILabelFont = Resources.Load("Languages/font_English") as GameObject;
			break;
		}
	}

	void Start() {
		DontDestroyOnLoad(this);
		LoadLocalizeFont();
	}
	
	void LoadLocalizeFont() {
		GameContext gc = GameContext.GetInstance;

		SetFont(gc.currentLanguage);
	}

}
