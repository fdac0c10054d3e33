using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using DG.Tweening;


public interface IPhoneAnimtion
{
    void PlayAnimationPhoneOn();
    void PlayAnimationPhoneOff();
}

public interface IQuitAction
{
    void Escape();
}
