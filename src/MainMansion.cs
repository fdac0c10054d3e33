/*
 * Drives the title-screen mansion: its stacked floors spin slowly while idle, and choosing a theme
 * tweens each floor to a per-theme angle, swaps the smoke, lock and label UI, and fires haptics.
 * ChangeState moves between Logo, ThemeSelect and Fade, and toggles masks and inner mansions using
 * the one-based GC.ThemeLevel. Update keeps the idle spin going and hides the Logo-state UI every
 * frame. RotateMansion turns the idle spin off, and each floor's tween calls BurstSmoke when it
 * ends.
 */
using UnityEngine;

[System.Serializable]
public class RotationData
{
    /// <summary>
    /// One target Y angle per theme for a single floor; entry [n - 1] is used for theme n, so every
    /// floor needs as many entries as the highest theme passed to RotateMansion.
    /// </summary>
    public int[] rotationData;
}

public class MainMansion : MonoBehaviour {

    public GameObject[] GO_floors;
    /// <summary>
    /// Parallel to GO_floors: floorRotations[i] holds the theme angles for GO_floors[i].
    /// </summary>
    public RotationData[] floorRotations;
    public ParticleSystem[] PS_FloorSmokes;
    public ParticleSystem[] PS_FloorSmokesBurst;
    public GameObject[] substractMasks;
    public GameObject[] innerMansions;
    public GameObject   mansion3Stairs;

    public UILabel UILabel_PuzzleCount;
    public UILabel UILabel_MansionName;
    public UILabel UILabel_PuzzleRequired;

    public enum MainMenuState { Logo, ThemeSelect, Fade };
    public MainMenuState STATE = MainMenuState.Logo;

    public GameObject Icon_Lock1;

    GameContext GC;

    /// <summary>
    /// Idle angle per floor; its fixed length of 5 caps how many floors GO_floors may hold.
    /// </summary>
    float[] rotations = new float[5];
    bool ambientRotation = true;
    bool isRotating = false;

    void Awake()
    {
        GC = GameContext.GetInstance;
    }

    void Start()
    {

        GameContext.GetInstance.Audio.PlayBGM("rooms_title", true);
        FindObjectOfType<FullScreenFadeAnimation>().FadeIn(0.5F);
        
    }
   
	
	// Update is called once per frame
	void Update ()
    {
        if (ambientRotation)
        {
            // Even floors gain 0.05 degrees per frame and odd floors lose it, so neighbouring
            // floors turn opposite ways; after 100 frames floor 0 has accumulated +5 and floor 1
            // has -5.
            for (int i = 0; i < GO_floors.Length; i++ )
            {
                if ( i % 2 == 0 )
                    rotations[i] += 0.05F;
                else
                    rotations[i] -= 0.05F;

               GO_floors[i].transform.localEulerAngles = new Vector3( 0, GO_floors[i].transform.localRotation.y + rotations[i], 0 );
            }
        }
        else
        {
            // While a theme is shown, the floors' actual angles are copied back, so if the idle
            // spin resumes it continues from where the tweens left each floor instead of jumping.
            for (int i = 0; i < GO_floors.Length; i++)
            {
                rotations[i] = (GO_floors[i].transform.localEulerAngles.y);
            }
        }

        switch (STATE)
        {
            case MainMenuState.Logo:
                // Reapplied every frame in Logo state, so anything that shows the lock or labels
                // there is hidden again on the next frame.
                Icon_Lock1.SetActive(false);

                TurnMansionInfoUI(false);
                break;
            case MainMenuState.ThemeSelect:
                break;
        }
    }

    public void ChangeState(MainMenuState _STATE)
    {
        print("ChangeState : " + _STATE.ToString());
        switch (_STATE)
        {
            case MainMenuState.Logo:
                
                ambientRotation = true;
                foreach (ParticleSystem psmoke in PS_FloorSmokes)
                {
                    ParticleSystem.EmissionModule emission = psmoke.emission;
                    emission.enabled = true;
                }

                gameObject.layer = LayerMask.NameToLayer("MainUIProp");
 
                foreach (GameObject gomidu_mansion in innerMansions)
                {
                    gomidu_mansion.SetActive(false);
                }


                break;
            case MainMenuState.ThemeSelect:

                foreach (GameObject subs in substractMasks)
                {
                    subs.SetActive(false);
                }

                print("<color=cyan>GC.ThemeLevel : </color>" + GC.ThemeLevel);
                // STATE still holds the previous state here because it is only assigned at the end
                // of this method; the rotation runs only on the Logo to ThemeSelect step, so
                // entering ThemeSelect again does not spin the floors again.
                if (STATE == MainMenuState.Logo)
                    RotateMansion(GC.ThemeLevel);

                gameObject.layer = LayerMask.NameToLayer("MainUIProp");

                // This all false but 3
                foreach (GameObject gomidu_mansion in innerMansions)
                {
                    gomidu_mansion.SetActive(false);
                }
                mansion3Stairs.SetActive(true);

                TurnMansionInfoUI(true);
                break;
            case MainMenuState.Fade:

                // This false but [GC.ThemeLevel - 1] is true
                foreach (GameObject subs in substractMasks)
                {
                    subs.SetActive(false);
                }
                // ThemeLevel is one-based: theme 3 shows substractMasks[2] and innerMansions[2]; a
                // value of 0 or above the array length throws.
                substractMasks[GC.ThemeLevel - 1].SetActive(true);
                

                // This all false but [GC.ThemeLevel] is true
                foreach (GameObject gomidu_mansion in innerMansions)
                {
                    gomidu_mansion.SetActive(false);
                }
                innerMansions[GC.ThemeLevel - 1].SetActive(true);
                // For theme 3, the inner mansion replaces the stairs object that ThemeSelect
                // turned on.
                if(GC.ThemeLevel == 3)
                    mansion3Stairs.SetActive(false);

                TurnMansionInfoUI(false);
                
                break;
        }

        // Assigned last so the branches above can compare against the state being left.
        STATE = _STATE;
    }

    public void CallRotateMansion()
    {
        // Ignored outside ThemeSelect, so rotation requests during the logo or a fade do nothing.
        if (STATE != MainMenuState.ThemeSelect)
            return;

        RotateMansion( GC.ThemeLevel );
    }

    void RotateMansion(int themeNumber)
    {
        ambientRotation = false;

        GC.Audio.PlaySound("snd_MainUI_transform");


        // Rotate all of the floors.
        // Note that the rotations are uneven and the '0' floor(baseFloor) is at the same position for all numbers
        for (int i = 0; i < GO_floors.Length; i++)
        {
            // Each floor gets its own tween with BurstSmoke as its callback, so with four floors
            // BurstSmoke runs four times, each time emitting 10 particles per burst system and a
            // haptic pulse.
            iTween.RotateTo(GO_floors[i],
            iTween.Hash(
                "rotation",        new Vector3(0, (float)floorRotations[i].rotationData[themeNumber - 1], 0),
                "time",            0.8F,
                "easetype",        iTween.EaseType.easeInOutQuart,
                "oncomplete",      "BurstSmoke",
                "oncompletetarget", this.gameObject ));
        }

        // TURN OFF THE CONTINUITY SMOKE
        foreach (ParticleSystem psmoke in PS_FloorSmokes)
        {
            ParticleSystem.EmissionModule emission = psmoke.emission;
            emission.enabled = false;
        }

        // BURST A LOT OF SMOKE WITH THE SAME DIRECTION AS PS_FloorSmokes
        foreach (ParticleSystem psmoke in PS_FloorSmokesBurst)
        {
            psmoke.Emit(10);
        }
        // Cleared by the first BurstSmoke callback, which can arrive before the other floors
        // finish.
        isRotating = true;

        SaveDataManager sdata = SaveDataManager.GetInstance;
        // A locked theme shows the lock icon in place of the puzzle count; ShakeLocks only reacts
        // while this icon is active.
        if (sdata.IsUnLockTheme(themeNumber))
        {
            Icon_Lock1.SetActive(false);
            UILabel_PuzzleCount.gameObject.SetActive(true);
        }
        else
        {
            Icon_Lock1.SetActive(true);
            UILabel_PuzzleCount.gameObject.SetActive(false);

        }

        // Mansion Name
        switch (themeNumber)
        {
            // Theme numbers outside 1 to 4 leave the previous name on the label.
            case 1:
                UILabel_MansionName.text = GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON, 309);
                break;
            case 2:
                UILabel_MansionName.text = GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON, 310); 
                break;
            case 3:
                UILabel_MansionName.text = GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON, 311); 
                break;
            case 4:
                UILabel_MansionName.text = GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON, 312);
                break;
        }
        // The denominator is fixed at 108 for every theme.
        UILabel_PuzzleCount.text = sdata.GetPuzzlesInTheme(themeNumber) + " / 108";


        GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.LightImpact );
    }
    void BurstSmoke()
    {
        // BURST A LOT OF SMOKE WITH THE SAME DIRECTION AS PS_FloorSmokes
        foreach (ParticleSystem psmoke in PS_FloorSmokesBurst)
        {
            // RotateMansion emits from these burst systems at the start of the move and this
            // callback emits again at the end, so smoke appears on both sides of the rotation.
            psmoke.Emit(10);
        }
        isRotating = false;

        GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.MediumImpact );
    }
    public void ShakeLocks()
    {
        // activeInHierarchy is also false when a parent is hidden, so the shake only plays when
        // the lock is actually on screen.
        if( Icon_Lock1.gameObject.activeInHierarchy )
        {
            GC.Audio.PlaySound( "snd_Door_block" );
            iTween.ShakeRotation(Icon_Lock1.gameObject,
                iTween.Hash(
                    "z",        15F,
                    "time",     0.5F,
                    "islocal",  true,
                    "easetype", iTween.EaseType.easeInOutBack));
            GC.gcWorker.TriggerHaptic( MoreMountains.NiceVibrations.HapticTypes.Failure );
        }
    }
    void TurnMansionInfoUI(bool visible)
    {
        UILabel_MansionName.gameObject.SetActive(visible);
        UILabel_PuzzleCount.gameObject.SetActive(visible);
    }
    /// <summary>
    /// Unlike Fade, which subtracts one from ThemeLevel, this method uses themeNumber directly as
    /// the zero-based index.
    /// </summary>
    public void TurnInnerMansion(int themeNumber, bool visible)
    {
        innerMansions[themeNumber].SetActive(visible);
    }
}
