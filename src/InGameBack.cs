/*
 * Routes a back press from an in-game screen. BackPauseMenu calls MoveOut, then sends "InGameBack"
 * either to the gear object or, while SetClearBack has set the flag, to the clear menu, until
 * UnsetClearBack clears the flag.
 */
using UnityEngine;
using DG.Tweening;

public class InGameBack : MonoBehaviour
{
    public void MoveIn()
    {
    }

    public void MoveOut()
    {
    }

    public void BackPauseMenu()
    {
        MoveOut();
        if (!clearBack)
        {
            // With DontRequireReceiver, a target that has no InGameBack handler raises no error.
            scriptGear.SendMessage("InGameBack", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            scriptClearMenu.SetActive(true);
            scriptClearMenu.SendMessage("InGameBack", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetClearBack()
    {
        clearBack = true;
    }

    public void UnsetClearBack()
    {
        clearBack = false;
    }

    public GameObject scriptPauseMenu;
    public GameObject scriptGear;
    public GameObject scriptClearMenu;

    private bool clearBack;

    UIAnimation backButton;

    #region Mono Methods

    void Awake()
    {
        backButton = GetComponent<UIAnimation>();
    }

    #endregion
}
