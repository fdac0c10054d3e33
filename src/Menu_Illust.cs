/*
 * Toggles an illustration view: showing and hiding both fade the screen in over 0.3 seconds, then
 * hide or restore the previous and next buttons respectively.
 */
using UnityEngine;

public class Menu_Illust : MonoBehaviour {
    GameContext GC;

    public GameObject prevButton;
    public GameObject nextButton;

    void Awake()
    {
        GC = GameContext.GetInstance;
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void ShowIllust()
    {
        FindObjectOfType<FullScreenFadeAnimation>().FadeIn(0.3F);
        prevButton.SetActive(false);
        nextButton.SetActive(false);
    }
    public void HideIllust()
    {
        FindObjectOfType<FullScreenFadeAnimation>().FadeIn(0.3F);
        prevButton.SetActive(true);
        nextButton.SetActive(true);
    }
}
