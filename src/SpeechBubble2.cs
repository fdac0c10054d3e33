using UnityEngine;
using System;

public class SpeechBubble2 : MonoBehaviour {

    /// <summary>
    /// Bubble unit length shared by width and height: a piece's far edge sits at L + L * scale, so
    /// scale 1 puts it at 26.6666 and scale 0 leaves it at 13.3333.
    /// </summary>
    readonly float adjustBubbleLegth = 13.3333f;
    float textDepth = 7.0f;

    public string testText;
    private Transform myTrans;
    private UILabel speechText;
    private Transform bubbleFrame;
    private bool isReversed;

    /// <summary>
    /// Flips the frame and text when the reverse flag changes, sets the text, caps lines at four,
    /// then stretches the frame from the label's relative size and line count.
    /// </summary>
    public void SetSpeechText(string setText,bool setReverse) {

        // 텍스트 방향 설정
        if(isReversed && !setReverse) {
            bubbleFrame.transform.rotation = new Quaternion(0, 0, 0, 0);
            speechText.transform.localRotation = new Quaternion(0, 0, 0, 0);
            isReversed = false;
        } else if (!isReversed) {
            if(setReverse) {
                // Unity normalizes this quaternion to (1, 0, 0, 0), a 180 degree turn about X; the
                // 180 is not an angle in degrees.
                bubbleFrame.transform.rotation = new Quaternion(180, 0, 0, 0);
                speechText.transform.localRotation = new Quaternion(180, 0, 0, 0);
                isReversed = true;
            }
        }

        // 텍스트 입력
        speechText.text = setText;

        // 버블 크기 계산
        // 버블의 가로, 세로 비율에 따라 그만큼 늘려주는 코드
        string[] lines = speechText.text.Split('\n');
        // Caps the visible lines; with five or more lines in the text only four are shown and the
        // bubble is sized for four.
        int maxLine = 4;
        if(lines.Length > maxLine)
            speechText.maxLineCount = maxLine;
        else
            speechText.maxLineCount = lines.Length;

        float bubbleScaleX = 1f;
        float bubbleScaleY = 0f;

        // 비율을 다시 맞출 때에는 이 부분을 수정하면 됨
        if(speechText.relativeSize.x > 2.2f) {
            // Widths up to 2.2 keep scale 1; above that it grows by 0.42 per unit, so 2.2 gives
            // 0.024 and 5 gives 1.2. Between 2.2 and about 4.5 the result is held at 1, so the
            // bubble never gets narrower than at 2.2.
            bubbleScaleX = Mathf.Max(1f, speechText.relativeSize.x * 0.42f - 0.9f);
        }

        // One line gives 1.0 and four lines give 2.2, each extra line adding 0.4.
        bubbleScaleY = 0.6f + 0.4f * speechText.maxLineCount;

        // Depth 조절
        if(setReverse)
            speechText.transform.localPosition = new Vector3(7f, 16 + 2* speechText.maxLineCount, -textDepth);
        else
            speechText.transform.localPosition = new Vector3(7f, 16f + 2 * speechText.maxLineCount, textDepth);

        // 버블 크기 조절
        ResizeBuble(bubbleScaleX, bubbleScaleY);

    }

    // 버블 크기 조절
    // 스케일 조절시에는 오른쪽과 위쪽에 있는 오브젝트들을 조절해주면 됨
    void ResizeBuble(float setScaleX, float setScaleY) {

        // setScaleX, Y는 변형시키기 이전의 원래 크기를 기준으로 몇배의 스케일로 변형할 것인지 결정
        // adjustBubbleLegth는 버블의 가로 크기(x의 localPosition 값), 세로 크기(y의 localPosition 값)
        float localScaleX = adjustBubbleLegth + adjustBubbleLegth * setScaleX;
        float localScaleY = adjustBubbleLegth + adjustBubbleLegth * setScaleY;

        // GetComponentsInChildren also returns bubbleFrame itself and every nested child; only the
        // nine named pieces match a case, so renaming a piece in the prefab stops it resizing.
        foreach(Transform T in bubbleFrame.GetComponentsInChildren<Transform>()) {
            switch (T.name) {
                // 왼쪽에 변형시킬 필요 없는 오브젝트
                case "down_l":
                    break;
                case "mid_l":
                    // The side pieces stretch along local Z, so their vertical axis is Z in this
                    // prefab.
                    T.transform.localScale = new Vector3(1f, 1f, setScaleY);
                    break;
                case "up_l":
                    T.transform.localPosition = new Vector3(T.transform.localPosition.x, localScaleY, T.transform.localPosition.z);
                    break;

                // 조절이 필요한 가운데 입니다.
                case "down_mid":
                    T.transform.localScale = new Vector3(setScaleX, 1f, 1f);
                    break;
                case "up_mid":
                    T.transform.localScale = new Vector3(setScaleX, 1f, 1f);

                    // 이 코드는 꼭 빼먹지 마시길... 위쪽 오브젝트들은 높이를 조절해 주어야 함
                    T.transform.localPosition = new Vector3(T.transform.localPosition.x, localScaleY, T.transform.localPosition.z);
                    break;
                case "mid_mid":
                    T.transform.localScale = new Vector3(setScaleX, 1f, setScaleY);
                    break;

                // 오른쪽하고 위
                case "down_r":
                    T.transform.localPosition = new Vector3(localScaleX, T.transform.localPosition.y, T.transform.localPosition.z);
                    break;
                case "up_r":
                    T.transform.localPosition = new Vector3(localScaleX, localScaleY, T.transform.localPosition.z);
                    break;
                case "mid_r":
                    T.transform.localScale = new Vector3(1f, 1f, setScaleY);
                    T.transform.localPosition = new Vector3(localScaleX, T.transform.localPosition.y, T.transform.localPosition.z);
                    break;
            }
        }

    }


    // Use this for initialization
    void Start () {
        // SetSpeechText uses these references, so it must not be called before Start has run.
        myTrans = transform;
        bubbleFrame = myTrans.Find("speech_bubble");
        speechText = bubbleFrame.Find("DialogBox").GetComponent<UILabel>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI() {
        if (GUI.Button(new Rect(100, 100, 100, 100), "11")) {
            SetSpeechText(testText, false);
        }

        if (GUI.Button(new Rect(100, 250, 100, 100), "22")) {
            SetSpeechText(testText, true);
        }

    }


}
