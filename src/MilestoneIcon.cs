using System.Collections;
using UnityEngine;

// A milestone on the level select board, linked to a secret stage's door (linkedLevelDoorName, e.g. "TB01S21"):
// its child named like the icon shows (the others hide), in full colour once the stage is cleared (ON), dimmed before.
public class MilestoneIcon : MonoBehaviour
{
    public enum IconState { ON, OFF }

    public string linkedLevelDoorName;

    public void SetState(IconState state)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            r.material.SetColor("_Color", state == IconState.ON ? Color.white : new Color(0.3f, 0.3f, 0.3f));
    }

    public void SetIcon(string iconName)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(child.name == iconName);
    }

    // Pops in from twice its size when its stage has just been cleared.
    public IEnumerator ShowHighlightEffect()
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 scale = transform.localScale;
        transform.localScale = scale * 2f;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", 0.5f, "easetype", iTween.EaseType.spring));
        GameContext.GetInstance.Audio.PlaySound("snd_UI_TrophyGet");
    }
}
