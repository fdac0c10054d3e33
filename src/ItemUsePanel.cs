/*
 * Shows the item bar for hint, undo and the costume item, sliding it with iTween between its shown
 * spot and a hidden spot 150 units higher. Every LateUpdate it re-reads the costume and the
 * remaining costume-item count from the stage. It then sets each button to green/yellow sprites
 * when usable or gray when not, with its click sound to match, and writes the remaining counts
 * from PlayStateManager into the labels. Click handlers use the item or, when none can be used,
 * show a dialog through a Room2Action created on first need.
 */
using UnityEngine;
using DG.Tweening;

public class ItemUsePanel : MonoBehaviour 
{
	HeroCostume m_CurrentCostume = HeroCostume.DEFAULT;
	
	private bool isCostumeItemEnabled = true;
	public bool IsCostumeItemEnabled
	{
		get {return isCostumeItemEnabled;}
		// The setter refreshes button images at once, but UpdatePanelData overwrites the field
		// from the stage count each LateUpdate.
		set 
		{
			isCostumeItemEnabled = value;
			UpdateItemImage();	
		}
	}
	
	private int costumeItemCount = 0;
	[Header("Hint")]
	public UIImageButton btnHint;
	public UISprite spriteHintButton;
	public UILabel labelRemainHintCount;
	public UIButtonSound btnHintSound;
	[Header("Undo")]
	public UIImageButton btnUndo;
	public UISprite spriteUndoButton;
	public UILabel labelRemainUndoCount;
	public UIButtonSound btnUndoSound;
	[Header("CostumeItem")]
	public UIImageButton btnCostumeItem;
	public UISprite spriteCostumeItemButton;
	public UILabel labelRemainCostumeItemCount;
	public UIButtonSound btnCostumeItemSound;
	
	private Room2Action m_NoMoreItemEvent;
	
	/// <summary>
	/// Shown and hidden positions share this x and differ only by 150 in y.
	/// </summary>
	float m_showPosX = -26;
	
	Vector3 m_vPosShow = Vector3.zero;
	Vector3 m_vPosHide = Vector3.zero;
	[Space]
	
	public GameObject GO_CostumeItemPanel;
	public GameObject GO_HintPanel;
	public GameObject GO_UndoPanel;
	
	#region Private

	private GameContext 	GC;
	private PlayStateManager 	PSM;

	#endregion


	
	void Awake() 
	{ 
		GC = GameContext.GetInstance;
		PSM = PlayStateManager.Instance;
	}
	
	void Start()
	{
		// Without a stage, both positions stay at Vector3.zero and the panel is neither parked nor
		// shown here.
		if(GC.stage != null)
		{
			m_CurrentCostume = GC.stage.GetMapCostume();

			m_vPosShow = new Vector3(m_showPosX, transform.localPosition.y, transform.localPosition.z);
			m_vPosHide = new Vector3(m_showPosX, transform.localPosition.y + 150, transform.localPosition.z);
			
			transform.localPosition = m_vPosHide;
			
			ShowPanel();
		}
	}

	void LateUpdate()
	{
		UpdatePanel();
	}
	
	public void ShowPanel()
	{
		// The costume panel is deactivated for other costumes, and nothing in this class activates
		// it again.
		if( m_CurrentCostume != HeroCostume.HIGHSCHOOLGIRL && m_CurrentCostume != HeroCostume.MILITARYGIRL )
		{
			GO_CostumeItemPanel.SetActive(false);
		}
		
		isCostumeItemEnabled = true;
		
		UpdatePanel();
		
		iTween.MoveTo(gameObject, iTween.Hash("position", m_vPosShow, "time", 2f, "islocal", true));
	}
	
	public void HidePanel()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", m_vPosHide, "time", 2f, "islocal", true));
	}

    public void UpdatePanel()
	{
		UpdatePanelData();
		UpdateItemImage();
		UpdateRemainUseCount();
	}

    void _UpdateXBoxGuide()
    {

    }

	private void UpdatePanelData()
	{
		if(GC.stage != null)
		{
			m_CurrentCostume = GC.stage.GetMapCostume();
			costumeItemCount = GC.stage.ItemUseEnableCount;
			// Negative counts are clamped to 0 and disable the item. Example: ItemUseEnableCount
			// -1 shows "0" and a gray button.
			if(costumeItemCount <= 0)
			{
				costumeItemCount = 0;
				isCostumeItemEnabled = false;
			}
			else
			{
				isCostumeItemEnabled = true;			
			}
		}
	}
	
	private void UpdateItemImage()
	{
		if(PSM.IsUndoReady)
		{
			ChangeButtonImage(btnUndo, spriteUndoButton, "item_inGreen_Undo", "item_inYellow_Undo", "item_inYellow_Undo");
			btnUndoSound.enabled = true;
		}
		else
		{
			ChangeButtonImage(btnUndo, spriteUndoButton, "item_inGray_Undo", "item_inGray_Undo", "item_inGray_Undo");
			btnUndoSound.enabled = false;
		}
		
		if(PSM.isHintReady)
		{
			ChangeButtonImage(btnHint, spriteHintButton, "item_inGreen_Hint", "item_inYellow_Hint", "item_inYellow_Hint");
			btnHintSound.enabled = true;
		}
		else
		{
			ChangeButtonImage(btnHint, spriteHintButton, "item_inGray_Hint", "item_inGray_Hint", "item_inGray_Hint");
			btnHintSound.enabled = false;
		}
		
		// 스킬
		switch(m_CurrentCostume)
		{
			case HeroCostume.HIGHSCHOOLGIRL:
			// Also gray while any doll is moving, even when items remain.
			if(isCostumeItemEnabled && GC != null && GC.stage != null && !GC.stage.IsAnyDollMoving())
			{
				ChangeButtonImage(btnCostumeItem, spriteCostumeItemButton, "item_inGreen_phone", "item_inYellow_phone", "item_inYellow_phone");
				btnCostumeItemSound.enabled = true;
			}
			else
			{
				ChangeButtonImage(btnCostumeItem, spriteCostumeItemButton, "item_inGray_phone", "item_inGray_phone", "item_inGray_phone");
				btnCostumeItemSound.enabled = false;
			}
			break;

			case HeroCostume.MILITARYGIRL:
			if(isCostumeItemEnabled && GC != null && GC.stage != null && !GC.stage.IsAnyDollMoving())
			{
				ChangeButtonImage(btnCostumeItem, spriteCostumeItemButton, "item_inGreen_bomb", "item_inYellow_bomb", "item_inYellow_bomb");
				btnCostumeItemSound.enabled = true;
			}
			else
			{
				ChangeButtonImage(btnCostumeItem, spriteCostumeItemButton, "item_inGray_bomb", "item_inGray_bomb", "item_inGray_bomb");
				btnCostumeItemSound.enabled = false;
			}
			break;
		}
	}
	
	private void UpdateRemainUseCount()
	{
		if(labelRemainCostumeItemCount != null)
			labelRemainCostumeItemCount.text = costumeItemCount.ToString();
		
		if(labelRemainUndoCount != null)
			labelRemainUndoCount.text = PSM.undoPSList.Count.ToString();
		
		if(labelRemainHintCount != null)
			labelRemainHintCount.text =  PSM.RemainingHintCount.ToString();
	}
	
	/// <summary>
	/// Skips when the button is missing or already holds these three sprites, so the per-frame
	/// refresh writes only on change; the visible sprite takes the normal image.
	/// </summary>
	private void ChangeButtonImage(UIImageButton button, UISprite sprite, string strImageOnNormal, string strImageOnHover, string strImageOnPress)
	{
		if(button == null)
		{
			return;
		}
		
		if(button.normalSprite == strImageOnNormal && button.hoverSprite == strImageOnHover && button.pressedSprite == strImageOnPress)
		{
			return;
		}
		
		button.normalSprite = strImageOnNormal;
		button.hoverSprite = strImageOnHover;
		button.pressedSprite = strImageOnPress;

        if (sprite != null)
        {
            sprite.spriteName = strImageOnNormal;
        }
	}
	

	
	public void OnClickUseItem()
	{
		if(!isCostumeItemEnabled)
		{
			// When the item is disabled, text 16 is shown for 3 seconds, except in the MapTest
			// scene; a moving doll also blocks use.
			if(Application.loadedLevelName == "MapTest") return;
			
			if(m_NoMoreItemEvent == null)
			{
				m_NoMoreItemEvent = new Room2Action();
			}
			
			string message = GC.UIText.GetText(UITextData.LIST.INGAME, 16);
			m_NoMoreItemEvent.ShowDialogAnn(message, 3);
			return;
		}
		
		if(GC.stage.IsAnyDollMoving())
		{
			return;
		}
		
		if(GC.stage != null)
		{
			GC.stage.OnUseCostumeEffect(m_CurrentCostume);
		}
	}
	
	public void OnClickHint()
	{
		print("[IUP] OnClickHint");
		if(PSM.isHintReady)
		{
			PSM.UseHint();
		}
		else
		{
			if(m_NoMoreItemEvent == null)
			{
				m_NoMoreItemEvent = new Room2Action();
            }

            // Without a hint ready, text 23 appears in the lamp dialog for 3 seconds.
            var message = GC.UIText.GetText(UITextData.LIST.INGAME, 23);
            m_NoMoreItemEvent.ShowDialogLamp(message, 3);
		}
	}
	
	public void OnClickUndo()
	{
		print("[IUP] OnClickUndo");
		if(PSM.IsUndoReady)
		{
			PSM.UseUndo();
		}
		else
		{
			if(m_NoMoreItemEvent == null)
			{
				m_NoMoreItemEvent = new Room2Action();
			}
			
			string message = "";
			// The dialog appears only when the undo list is empty; if undo is not ready for
			// another reason, nothing is shown.
			if(PSM.undoPSList.Count == 0)
			{
                // 남은 Undo 가 없을때 다이얼로그를 띄운다.
                message = GC.UIText.GetText(UITextData.LIST.INGAME, 25);
				m_NoMoreItemEvent.ShowDialogLamp(message, 3);
			}


		}

	}
}
