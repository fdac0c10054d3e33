/*
 * Fills the DialogBox label with a tip from the game's UI text when this object wakes.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
	UILabel dialogBox;

	void Awake()
	{
		GameContext gc = GameContext.GetInstance;

		dialogBox = GameObject.Find("DialogBox").GetComponent<UILabel>();
		dialogBox.text = "";
		dialogBox.text = gc.UIText.GetTipText();
	}
}
