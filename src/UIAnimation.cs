/*
 * Animates a UI object: MoveUI tweens its local position with iTween, FadeUI steps a UI Image's
 * alpha once per frame, and BounceUI moves the object back and forth from targetPos in a
 * coroutine. Awake caches the transform and collider and records the starting local position as
 * originalPos, which BackToOrinalPostion and SetOrinalPostion return to. The collider is disabled
 * while a move or fade-out runs. It is enabled again when the tween's completion callback
 * ArriveAtDestination runs or a fade-in finishes, so the object takes no clicks while moving.
 * IsMove is true from MoveUI until that callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// 유아이 애니매이션에 필요한 스크립트
    /// Panel 컨트롤, UI컨트롤에 필요한 함수가 들어있다.
    /// </summary>
    public Vector3 originalPos = Vector3.zero;
    /// <summary>
    /// Destination of the last MoveUI call; Bounce also measures its swing from here.
    /// </summary>
    public Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// Public for the inspector, but Awake overwrites it with the Collider on this object.
    /// </summary>
    public Collider myCollider;
    /// <summary>
    /// Cached transform, set by Awake or MoveUI; SetPostion, Bounce and FadeOut need it set before
    /// they run.
    /// </summary>
    Transform myTrans;
    private bool isMove = false;
    public bool IsMove
    {
        get { return isMove; }
    }

    /// <summary>
    /// ui의 좌표를 몇시간에 걸쳐서 이동시키는 함수.
    /// </summary>
    /// <param name="toPosition">자신의 도착지점</param>
    /// <param name="moveTime">이동시간</param>
    /// <param name="easeType">이동시 효과</param>
    /// <param name="delayTime">도착후 딜레이 시간</param>
    /// <param name="clipName">효과음 : 없으면 효과음을 내지 않는다.></param>
    public void MoveUI(Vector3 toPosition, float moveTime, iTween.EaseType easeType, float delayTime = 0f, string clipName = "")
    {
        if (myTrans == null)
            myTrans = transform;

        // If the object has never been active, activating it here runs Awake, which also resets
        // originalPos to the current position and fetches myCollider again.
        gameObject.SetActive(true);
        if (myCollider != null)
            myCollider.enabled = false;

        isMove = true;

        // An empty clipName, the default, plays no sound.
        if (clipName != "")
            GameContext.GetInstance.Audio.PlaySound(clipName);

        targetPos = toPosition;

        // Moves localPosition, not world position, because islocal is true. After the delay and
        // moveTime, iTween calls ArriveAtDestination on this object by name, so renaming that
        // method stops the collider from coming back and leaves IsMove true.
        iTween.MoveTo(gameObject, iTween.Hash("position", toPosition, "islocal", true, "time",
                                                moveTime, "easeType", easeType,
                                                "delay", delayTime, "oncomplete", "ArriveAtDestination"));
    }
    /// <summary>
    /// ui의 좌표를 즉시 이동시키는 함수.
    /// </summary>
    /// <param name="setPosition">UI의 좌표를 리셋할 위치</param>
    public void SetPostion(Vector3 setPosition)
    {
        // Removing the iTween components on this object first keeps a running MoveUI tween from
        // pulling the object away again; its pending ArriveAtDestination call goes with them, so
        // IsMove is not cleared here.
        foreach (iTween it in myTrans.GetComponents<iTween>())
        {
            Destroy(it);
        }

        myTrans.localPosition = setPosition;
    }
    /// <summary>
    /// ui를 원래 위치로 되돌리는 함수.
    /// </summary>
    /// <param name="moveTime">이동시간</param>
    /// <param name="easeType">이동시 효과</param>
    public void BackToOrinalPostion(float moveTime, iTween.EaseType easeType = iTween.EaseType.easeOutQuint)
    {
        // Tweens back with no delay and no sound, easing with easeOutQuint unless another ease is
        // given.
        MoveUI(originalPos, moveTime, easeType);
    }
    /// <summary>
    /// ui를 원래 위치로 즉시 되돌리는 함수.
    /// </summary>
    public void SetOrinalPostion()
    {
        SetPostion(originalPos);
    }
    /// <summary>
    /// ui의 원래 위치를 알려준다.
    /// </summary>
    /// <returns>원래의 위치</returns>
    public Vector3 GetOrigianlPosition()
    {
        return originalPos;
    }
    /// <summary>
    /// ui의 페이드가 끝났는지 판단
    /// </summary>
    /// <returns>끝났으면 true</returns>
    public bool IsFinishFade(Fade fadeType)
    {
        // Returns false without checking the alpha when the transform was never cached.
        if (myTrans == null)
            return false;

        UnityEngine.UI.Image tr = myTrans.GetComponent<UnityEngine.UI.Image>();

        // Fade.OUT counts as finished once alpha is 0 or less, and Fade.IN once it is 1 or more,
        // since the 0.1 fade steps can overshoot those bounds.
        if (fadeType == Fade.OUT)
        {
            if (tr.color.a <= 0.0f)
                return true;
        }
        else
        {
            if (tr.color.a >= 1.0f)
                return true;
        }

        return false;
    }
    /// <summary>
    /// UI_fade
    /// </summary>
    public void FadeUI(Fade fadeType)
    {
        // The object is activated first because a coroutine cannot be started on an inactive
        // GameObject.
        gameObject.SetActive(true);

        if(fadeType == Fade.OUT)
        {
            StartCoroutine(FadeOut());
        }
        else
        {
            StartCoroutine(FadeIn());
        }
    }
    /// <summary>
    /// ui를 bounding 시키는 코루틴 함수
    /// bounding 시켜서 몇 바퀴 돌리게 할수는 없음. 계속 기준점 부터 돌기만 가능
    /// </summary>
    /// <param name="dir">bounce시킬 방향</param>
    /// <param name="distance">시작점과 끝점 사이의 거리</param>
    /// <param name="speed">움직임의 속도를 조정하는 상수(draw call 때문에 사용)</param>
    bool bounceEnable = false;

    public void BounceUI(Direction dir, float distance, float speed = 0.01f)
    {
        // bounceEnable is set by Bounce and nothing in this class clears it, so once a bounce has
        // started, later calls start nothing, even after the coroutine stops because the object
        // was deactivated.
        if(bounceEnable == false)
        StartCoroutine(Bounce(dir,  distance,  speed));
    }
    /// <summary>
    /// Each step moves the object by speed along one axis and waits 0.01 seconds, which lasts at
    /// least one frame. The object moves from its current position to distance past targetPos,
    /// snaps there, moves back until it passes targetPos, snaps to targetPos and repeats. With the
    /// default speed 0.01 and a distance of 10, each leg takes 1000 steps, about 17 seconds at 60
    /// frames per second.
    /// </summary>
    IEnumerator Bounce(Direction dir, float distance, float speed)
    {
        bool flag = true;
        bounceEnable = true;
        switch (dir)
        {
            // On the way out, LEFT raises x, RIGHT lowers x, UP lowers y and DOWN raises y; the
            // return leg reverses the step.
            case Direction.LEFT:
                while (bounceEnable)
                {
                    if (flag)
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x + speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if (myTrans.localPosition.x > targetPos.x + distance)
                        {
                            flag = false;
                            // Snapping to the end point also resets y and z to targetPos, undoing
                            // any drift on the other axes.
                            myTrans.localPosition = new Vector3(targetPos.x + distance, targetPos.y, targetPos.z);
                        }
                    }
                    else
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x - speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if(myTrans.localPosition.x < targetPos.x)
                        {
                            flag = true;
                            myTrans.localPosition = targetPos;
                        }

                    }
                }
                break;
            case Direction.UP:
                while (bounceEnable)
                {
                    if (flag)
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y - speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if (myTrans.localPosition.y < targetPos.y - distance)
                        {
                            flag = false;
                            myTrans.localPosition = new Vector3(targetPos.x, targetPos.y - distance, targetPos.z);
                        }
                    }
                    else
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y + speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if(myTrans.localPosition.y > targetPos.y)
                        {
                            flag = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;
            case Direction.RIGHT:
                while (bounceEnable)
                {
                    if (flag)
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x - speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if (myTrans.localPosition.x < targetPos.x - distance)
                        {
                            flag = false;
                            myTrans.localPosition = new Vector3(targetPos.x - distance, targetPos.y, targetPos.z);
                        }
                    }
                    else
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x + speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if(myTrans.localPosition.x > targetPos.x)
                        {
                            flag = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;
            case Direction.DOWN:
                while (bounceEnable)
                {
                    if (flag)
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y + speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if (myTrans.localPosition.y > targetPos.y + distance)
                        {
                            flag = false;
                            myTrans.localPosition = new Vector3(targetPos.x, targetPos.y + distance, targetPos.z);
                        }
                    }
                    else
                    {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y - speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                        if (myTrans.localPosition.y < targetPos.y)
                        {
                            flag = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;
        }

        // Reached only if bounceEnable becomes false during a leg.
        yield return 0;
    }
    /// <summary>
    /// 코루틴 fade out
    /// </summary>
    /// <returns></returns>
    IEnumerator FadeOut()
    {
        // Clicks are blocked for the whole fade-out; nothing in this coroutine re-enables the
        // collider.
        if (myCollider != null)
            myCollider.enabled = false;

        UnityEngine.UI.Image logoSprite = myTrans.GetComponent<UnityEngine.UI.Image>();

        // Alpha drops by 0.1 per frame, so from 1 it reaches 0 or just below after about ten
        // frames.
        while (logoSprite.color.a > 0.0f)
        {
            logoSprite.color = new Color(logoSprite.color.r, logoSprite.color.g, logoSprite.color.b, logoSprite.color.a - 0.1f);
            yield return 0;
        }
        yield return 0;
    }

    /// <summary>
    /// 코루틴 fade in
    /// </summary>
    /// <returns></returns>
    IEnumerator FadeIn()
    {
        if (myTrans == null)
            yield break;

        UnityEngine.UI.Image logoSprite = myTrans.GetComponent<UnityEngine.UI.Image>();

        while (logoSprite.color.a < 1.0f)
        {
            logoSprite.color = new Color(logoSprite.color.r, logoSprite.color.g, logoSprite.color.b, logoSprite.color.a + 0.1f);
            yield return 0;
        }

        // The collider comes back only after alpha reaches 1, so the object cannot be clicked
        // during a fade-in.
        if (myCollider != null)
            myCollider.enabled = true;

        yield return 0;
    }

    /// <summary>
    /// 목적지에 도착했을때, 콜라이더 재가동.
    /// </summary>
    void ArriveAtDestination()
    {
        if (myCollider != null)
            myCollider.enabled = true;

        string name = myTrans.name;
        if (name == "Mansions")
        {
            // Only the object named Mansions shakes the main camera on arrival, by up to 3 units
            // on x for 0.3 seconds.
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(3f, 0, 0), "time", 0.3f));
        }
        isMove = false;
    }

    void RemoveItweenScript()
    {
        // Unlike SetPostion, this also removes iTween components from children.
        foreach (iTween it in myTrans.GetComponentsInChildren<iTween>())
        {
            Destroy(it);
        }
    }

    void Awake()
    {
        myCollider = GetComponent<Collider>();
        myTrans = transform;
        // originalPos is the local position at the first activation; later moves do not change it.
        originalPos = myTrans.localPosition;
    }
    public enum Direction
    {
        LEFT,
        RIGHT,
        DOWN,
        UP
    }
    public enum Fade
    {
        OUT,    // 사라진다.
        IN      // 나타난다.
    }
}
