/*
 * Shows an end-of-puzzle speech bubble. ShowInterText picks the text: the puzzle string for the
 * count, replaced by a tip for costume unlock, next-theme unlock or perfect clear, checked in that
 * order. ResizeBubbleFix then fits the bubble's nine pieces to that text, and PopBubble animates
 * it in, places the text and shrinks it away. Each shown bubble clears GameContext's
 * InterBubbleOnOff flag, which OnEnable checks before fetching the label and applying the
 * localized font from the "FontFactory" object.
 */
using UnityEngine;
using System.Collections;

public class InterBubble : MonoBehaviour {

	/// <summary>
	/// Vertical distances of the text above the "up_l" corner for one, two and three line labels;
	/// bubbleSize is the scale the bubble grows to.
	/// </summary>
	public float offsetY1 = 4.0f;
	public float offsetY2 = 5.0f;
	public float offsetY3 = 6.0f;
	public float bubbleSize = 0.38f;

	public GameObject dialogBox;

	private UILabel dialog;

	void OnEnable() {
		// Near-zero scale keeps the bubble invisible until PopBubble grows it.
		transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		if(GameContext.GetInstance.InterBubbleOnOff){
			dialog = dialogBox.GetComponentInChildren<UILabel>();
			LocalizeStringData lsd = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();
			dialog.font = lsd.UILabelFont.GetComponent<UIFont>();
		}
	}

	public void ShowInterText(int nPuzzleCount, bool bIsEnableCostume = false, bool bIsUnlockNextTheme = false, bool bIsClearPerfect = false) {
		// Called again so the scale is reset and the label and font are refreshed before new text
		// is set.
		OnEnable();

		GameContext gc = GameContext.GetInstance;

		// Without end data nothing is shown and the flag stays set.
		if (gc.endData == null)
			return;

		dialog.text = gc.endData.GetPuzzleString(nPuzzleCount);

		// The costume branch is checked first, so it wins over the unlock and perfect messages; in
		// the underworld it is skipped and the later checks apply. These special messages pass
		// true to PopBubble for a longer hold.
		if (bIsEnableCostume && gc.IsUnderWorld == false)
		{
			// 인터에 "코스튬을 장착할수 있습니다." 매세지 출력
			dialog.text = gc.UIText.GetText(dialog.gameObject, UITextData.LIST.TIP, 3);
			// 문여는 소리 재생
			gc.Audio.PlaySound("snd_Door_unlock");
			ResizeBubbleFix(this.gameObject);
			StartCoroutine(PopBubble(true));
			gc.InterBubbleOnOff = false;
			return ;
		}

		if (bIsUnlockNextTheme)
		{
			dialog.text = gc.UIText.GetText(dialog.gameObject, UITextData.LIST.TIP, 4);
			gc.Audio.PlaySound("snd_UI_levelSelect_T2");
			ResizeBubbleFix(this.gameObject);
			StartCoroutine(PopBubble(true));
			gc.InterBubbleOnOff = false;
			return ;
		}

		if (bIsClearPerfect)
		{
			dialog.text = gc.UIText.GetText(dialog.gameObject, UITextData.LIST.TIP, 5);
			ResizeBubbleFix(this.gameObject);
			StartCoroutine(PopBubble(true));
			gc.InterBubbleOnOff = false;
			return ;
			

		}
		
		// Plain case: the puzzle string stays and the bubble holds for the shorter time.
		ResizeBubbleFix(this.gameObject);
		StartCoroutine(PopBubble());
		gc.InterBubbleOnOff = false;
	}

	/// <summary>
	/// Timeline: 1 s delay, a 0.5 s grow to bubbleSize with x negated, text placement, then a 4 s
	/// hold for special messages or 2 s otherwise, and a 0.5 s shrink back to the same mirrored
	/// near-zero size.
	/// </summary>
	IEnumerator PopBubble(bool _hyper = false){
		yield return new WaitForSeconds(1.0f);

		iTween.ScaleTo(gameObject, iTween.Hash( "scale", new Vector3(-bubbleSize,bubbleSize,bubbleSize), "time", 0.5f));


		float dy = offsetY1;

		// maxLineCount was set by ResizeBubbleFix; any count without a case, such as 4, keeps
		// offsetY1. Example: two lines give dy = 5.
		int lineCount = dialog.maxLineCount;
		switch(lineCount){
			case 1 : dy = offsetY1; break;
			case 2 : dy = offsetY2; break;
			case 3 : dy = offsetY3; break;
		}

		// up_l 찾아서 텍스트 좌표 조정
		Transform[] tArr = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform t in tArr){
			if(t.name.Equals("up_l")){
				// up_l has already been moved by ResizeBubbleFix, so the text follows the resized
				// top edge, 6 units to its right; if several children are named up_l, the last one
				// found wins.
				dialogBox.transform.localPosition = new Vector3(t.localPosition.x + 6f ,t.localPosition.y + dy, dialogBox.transform.localPosition.z);
			}
		}

		if(_hyper)
			yield return new WaitForSeconds(4.0f);
		else
			yield return new WaitForSeconds(2.0f);

		iTween.ScaleTo(gameObject, iTween.Hash( "scale", new Vector3(-0.001f,0.001f,0.001f), "time", 0.5f));


		yield return null;
	}

	/// <summary>
	/// Works in two passes: it derives a width factor from the label's measured width and font size
	/// and a height factor from its line count. It then resets each named edge or corner piece to
	/// its base position and shifts it by the difference, so repeated calls do not accumulate.
	/// Pieces not named here keep their transform.
	/// </summary>
	private void ResizeBubbleFix(GameObject talkBubble) {
		Transform[] findChild = talkBubble.GetComponentsInChildren<Transform>();

		float W_BASE = 26.66666f;
		float H_BASE = 26.666668f;
		float W_BORDER = 13.3333f;	//한쪽 경계 13.333
			
		float newWBase = 0;
		float newHBase = 0;

		//	객체 추적용	//
		UILabel txtLabel = talkBubble.GetComponentInChildren<UILabel>();    // ui label
			
		//	(0)멀티 텍스트라인 체크	//
		string[] textLineCheck = txtLabel.text.Split("\\n"[0]);
		// "\\n"[0] is the single backslash character, so the count is backslashes plus one; Split
		// returns at least one element, so the count is 1 to 4 after the cap.
		txtLabel.maxLineCount = textLineCheck.Length;
		if (txtLabel.maxLineCount > 4) {
			txtLabel.maxLineCount = 4; // 혹시모를 대비용 (현재 최대 3)
		}
		// Negative x mirrors the label, matching the negated x scale the bubble itself uses.
		txtLabel.transform.localScale = new Vector3(-5, 5, 1);
	
		//	(1)가로로 풍선 EX 조절하기 (가장 긴 텍스트에 맞게...) 	//
        if (GameContext.GetInstance.currentLanguage == LanguageState.Japanese) {
            // Japanese divides by 100 instead of 140, giving a wider bubble for the same measure.
            // Example: relative width 3 and font size 28 give 84/100 = 0.84 in Japanese, 84/140 =
            // 0.6 otherwise.
            newWBase = (float)txtLabel.relativeSize.x * (float)txtLabel.font.size / 100f;
        }
        else {
            newWBase = (float)txtLabel.relativeSize.x * (float)txtLabel.font.size / 140f;
        }

		//	(2)세로로 풍선 EX 조절하기 (텍스트 라인 개수에 맞게) 	// 
		txtLabel.transform.localRotation = new Quaternion(0,180,0,0);
		txtLabel.text.Trim();

		int txtMaxLine = txtLabel.maxLineCount;
		// Every count from 1 to 4 has a case, so newHBase is always set here.
		switch(txtMaxLine) {
			case 1 : newHBase = 0.1f;	break;
			case 2 : newHBase = 0.3f;	break;
			case 3 : newHBase = 0.58f;	break;
			case 4 : newHBase = 0.98f;	break;
					
		}

        float newOrigineW = newWBase * 1f;
        float newOrigineH = newHBase * 1f;
		// Both diffs scale the one-sided border 13.3333 by factor minus one. Example: width 0.6
		// gives 13.3333 × 0.6 − 13.3333 ≈ −5.33, and two lines (0.3) give ≈ −9.33, pulling the
		// right and top pieces inward.
		float DiffWidth = W_BORDER * newOrigineW - W_BORDER;
		float DiffHeight = W_BORDER * newOrigineH - W_BORDER;
		foreach (Transform child in findChild) {
			
			switch(child.name) {

				// The bottom-left corner is the anchor the other pieces are placed against.
				case "down_l" :
					// 고정
					break;
					
				case "down_mid" :
					child.transform.localScale = new Vector3(newOrigineW, 1, 1);
					break;
					
				case "down_r" :
					child.transform.localPosition = new Vector3(W_BASE, child.transform.localPosition.y, child.transform.localPosition.z);
					child.transform.localScale = new Vector3(1, 1, 1);
					child.transform.localPosition += new Vector3(DiffWidth, 0, 0);
					break;
					
				case "mid_l" :
					child.transform.localScale = new Vector3(1, 1, newOrigineH);
					break;
				
				case "mid_mid" :
					child.transform.localScale = new Vector3(newOrigineW, 1, newOrigineH);
					break;
					
				case "mid_r" :
					child.transform.localPosition = new Vector3(W_BASE, child.transform.localPosition.y, child.transform.localPosition.z);
					child.transform.localScale = new Vector3(1, 1, newOrigineH);
					child.transform.localPosition += new Vector3(DiffWidth, 0, 0);
					break;
					
				// Top pieces are first put back to H_BASE so the height shift is applied from a
				// fixed base.
				case "up_l" : 
					child.transform.localPosition = new Vector3(child.transform.localPosition.x, H_BASE, child.transform.localPosition.z);
					child.transform.localPosition += new Vector3(0, DiffHeight, 0);
					break;
					
				case "up_mid" :
					child.transform.localPosition = new Vector3(child.transform.localPosition.x, H_BASE, child.transform.localPosition.z);
					child.transform.localScale = new Vector3(newOrigineW, 1, 1);
					child.transform.localPosition += new Vector3(0, DiffHeight, 0);
					break;
			
				case "up_r" :
					child.transform.localPosition = new Vector3(W_BASE, H_BASE, child.transform.localPosition.z);
					child.transform.localPosition += new Vector3(DiffWidth, DiffHeight, 0);
					break;
				}
		}
	}
}
