/*
 * Shows up to three gear pieces that mirror a puzzle count kept between 1 and 3, and writes each
 * change of that count into GameContext.PuzzleCount. SetPuzzleCount sets the count directly and
 * redraws all gears. OnAddPuzzle and OnRemovePuzzle step the count by one and toggle only the gear
 * at the edge. Hiding a gear spawns an effect and plays a sound at its position.
 */
using UnityEngine;

public class GoldenPuzzle : MonoBehaviour
{
    public GameObject userData;

	private FXFactory _fxFactory;
	protected FXFactory fxFactory
	{ 
		get
		{ 
			if(_fxFactory == null)
			{
				GameObject fxFactory = GameObject.Find("FXFactory");
				if(fxFactory != null)
				{
					_fxFactory = fxFactory.GetComponent<FXFactory>();
				}
			}			
			return _fxFactory;
		}
	}
	
    private int m_nCurrentPuzzleCount = 3;
    private GameObject[] gears = new GameObject[3];
	
	public void ResetPuzzleCount()
	{
		SetPuzzleCount(3);
	}

	void Start ()
    {	
        // PuzzlesLookupTable init
        gears[0] = transform.Find("gear01_puzzle_c").gameObject;
        gears[1] = transform.Find("gear01_puzzle_b").gameObject;
        gears[2] = transform.Find("gear01_puzzle_a").gameObject;
        // The count field already starts at 3, so this call returns at once and the gears keep
        // their scene state.
        SetPuzzleCount(3);
    }

    void Update ()
    {

    }

    public void SetPuzzleCount(int nCount)
    {
        if (m_nCurrentPuzzleCount == nCount)
            return;

        m_nCurrentPuzzleCount = nCount;

        if (m_nCurrentPuzzleCount < 1)
        {                    
            m_nCurrentPuzzleCount = 1;
        }else if(m_nCurrentPuzzleCount > 3)
		{
			m_nCurrentPuzzleCount = 3;
		}
		
		GameContext.GetInstance.PuzzleCount = m_nCurrentPuzzleCount;

        // Gear i is shown when i is below nCount; for example, nCount 2 shows gears 0 and 1 and
        // hides gear 2.
        for (int i = 0; i < 3; ++i)
        {
            bool bIsShow = false;
            
            if (i < nCount)
                bIsShow = true;

            ShowPuzzle(i, bIsShow);
        }
    }

    public void OnRemovePuzzle()
    {
        m_nCurrentPuzzleCount--;

        if (m_nCurrentPuzzleCount < 1)
        {
            m_nCurrentPuzzleCount = 1;
            return;
        }
		
		GameContext.GetInstance.PuzzleCount = m_nCurrentPuzzleCount;

        // After the decrement the count equals the index of the gear to hide, so going from 3 to 2
        // hides gears[2]. At 1 the method returns early, so gears[0] is never hidden here.
        int nPuzzleIndex = m_nCurrentPuzzleCount;
        ShowPuzzle(nPuzzleIndex, false);
    }

    public void OnAddPuzzle()
    {
        m_nCurrentPuzzleCount++;

        if (m_nCurrentPuzzleCount > 3)
        {
            m_nCurrentPuzzleCount = 3;
            return;
        }
		
		GameContext.GetInstance.PuzzleCount = m_nCurrentPuzzleCount;

        // For example, going from 2 to 3 shows gears[2].
        int nPuzzleIndex = m_nCurrentPuzzleCount - 1;
        ShowPuzzle(nPuzzleIndex, true);
    }


    private void ShowPuzzle(int nPuzzleIndex, bool bIsShow)
    {
        if (nPuzzleIndex < 0 || nPuzzleIndex >= 3)
            return;

        GameObject objPuzzle = gears[nPuzzleIndex];
        if (objPuzzle != null)
        {
            objPuzzle.gameObject.SetActive(bIsShow);
			
			if(bIsShow == false)
			{
				ShowPuzzleEffect(objPuzzle.transform.position);
				GameContext.GetInstance.Audio.PlaySound("snd_Lamp_use");
			}
        }
    }

    private void ShowPuzzleEffect(Vector3 vPos)
    {
        Instantiate(fxFactory.InGameUIEffects[1], vPos, Quaternion.identity);
    }
}
