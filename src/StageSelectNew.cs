using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

// The stage board of the main menu, on "Stages". Its descendants are the doors, named "T01S05" (theme 1, stage 5)
// or "TB01S21" (the secret stages 21-24). A theme shows one layer (floor) at a time: layer 1 holds stages 1-10, 21
// and 22, layer 2 the others. In stage select a click on an open door starts its stage.
public class StageSelectNew : MonoBehaviour
{
    const string DoorName = @"^TB?(\d\d)S(\d\d)$";

    readonly List<(GameObject door, int theme, int level)> doors = new List<(GameObject, int, int)>();
    ControlUIPanel cUIPanel;

    void Awake()
    {
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            Match m = Regex.Match(t.name, DoorName);
            if (m.Success)
                doors.Add((t.gameObject, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
        }
        cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
    }

    // The board is empty until stage select opens.
    void Start()
    {
        RefreshLayer(true);
    }

    void Update()
    {
        if (cUIPanel.GetSceneState() != ControlUIPanel.SceneState.STAGES || !GameContext.GetInstance.UIButtonController.ButtonEnabled || !Input.GetMouseButtonUp(0))
            return;

        // Locked doors have their colliders off, so only open doors are hit.
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f, 1 << LayerMask.NameToLayer("touchObject")))
        {
            Match m = Regex.Match(hit.transform.name, DoorName);
            if (m.Success)
                StartCoroutine(SelectStageProcess(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
        }
    }

    public bool isInLayer(int layer, int stage)
    {
        return (stage <= 10 || stage == 21 || stage == 22 ? 1 : 2) == layer;
    }

    // Shows the doors of the theme's layer, each as the save has it.
    public void PopulateSelectStage(int theme, int layer)
    {
        foreach (var d in doors)
        {
            if (d.theme == theme && isInLayer(layer, d.level))
            {
                d.door.SetActive(true);
                UpdateDoor(d.door, d.theme, d.level);
            }
        }
    }

    // Takes the doors of the current theme's layer off the board.
    public void DropDownSelectStage(int layer)
    {
        foreach (var d in doors)
            if (d.theme == GameContext.GetInstance.ThemeLevel && isInLayer(layer, d.level))
                d.door.SetActive(false);
    }

    public void RefreshLayer()
    {
        RefreshLayer(false);
    }

    // Leaves on the board only the doors of GameContext's theme and layer, and none outside stage select. In stage
    // select the mansion shows that layer's floor, faded in or, when instant, at once, and the hero stands at the
    // door last played if it is on that layer.
    public void RefreshLayer(bool instant)
    {
        GameContext gc = GameContext.GetInstance;
        bool board = cUIPanel.GetSceneState() == ControlUIPanel.SceneState.STAGES;
        foreach (var d in doors)
            if (!board || d.theme != gc.ThemeLevel || !isInLayer(gc.LayerLevel, d.level))
                d.door.SetActive(false);
        if (!board)
            return;

        if (instant)
            cUIPanel.GetTheme(gc.ThemeLevel).GetComponent<Renderer>().material.SetFloat("_Floor", gc.LayerLevel == 2 ? 1 : 0);
        else
            cUIPanel.SetLayerChange(gc.ThemeLevel, gc.LayerLevel);
        OnLayerChanged();
    }

    public void OnLayerChanged()
    {
        GameContext gc = GameContext.GetInstance;
        HeroInMainMenu hero = FindObjectOfType<HeroInMainMenu>();
        if (gc.PlayedThemeLevel == gc.ThemeLevel && isInLayer(gc.LayerLevel, gc.PlayedStageLevel))
            hero.SetAnnePosition(gc.PlayedThemeLevel, gc.PlayedStageLevel);
        else
            hero.SetInitAnnePosition();
    }

    // After all progress was reset: every door shows the empty save.
    public void ResetSelectStagePanel()
    {
        foreach (var d in doors)
            UpdateDoor(d.door, d.theme, d.level);
        RefreshLayer(true);
    }

    // The tint of a locked door's lock. The real tints are art that is not here: one plain grey placeholder.
    public static Color GetLockedDoorColor(int theme, int level, bool highlighted)
    {
        return new Color(0.5f, 0.5f, 0.5f);
    }

    // A door's art under its "Parent" as in InGameLevelSelectPanel: a locked door shows the tinted lock, an open
    // one the white lock and its light, a cleared one its light, clear art and golden pieces. Locked doors take
    // no clicks.
    void UpdateDoor(GameObject door, int theme, int level)
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;
        bool locked = IsLocked(theme, level);
        int pieces = sdm.GetGoldenPuzzle(theme, level);
        string art = "Theme" + theme.ToString("00") + (level > 20 ? "_secret" : "_door");
        Transform parent = door.transform.Find("Parent");
        if (parent != null)
        {
            Render(parent, art + "_lock", locked || pieces <= 0, locked ? GetLockedDoorColor(theme, level, false) : Color.white);
            Render(parent, art + (level > 20 ? "_door_light" : "_light"), !locked, Color.white);
            Render(parent, art + "_clear", !locked && pieces > 0, Color.white);
            Transform puzzle = parent.Find(art + "_puzzle");
            for (int i = 1; puzzle != null && i <= 3; i++)
                puzzle.Find("Puzzle" + i).GetComponent<Renderer>().enabled = i <= pieces;
        }
        door.GetComponent<Collider>().enabled = !locked;
    }

    static void Render(Transform parent, string name, bool on, Color color)
    {
        Transform t = parent.Find(name);
        if (t == null)
            return;
        Renderer r = t.GetComponent<Renderer>();
        r.enabled = on;
        r.material.SetColor("_Color", color);
    }

    // A stage the save still locks opens through its gate: 6, 11 and 16 once secret 21, 22 and 23 are cleared, the
    // secret stages 21-24 once 5, 10, 15 and 20 are cleared (as in InGameLevelSelectPanel).
    static bool IsLocked(int theme, int level)
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;
        if (!sdm.GetLockedStage(theme, level))
            return false;
        int gate = level == 6 ? 21 : level == 11 ? 22 : level == 16 ? 23 : level > 20 && level < 25 ? (level - 20) * 5 : 0;
        return gate == 0 || sdm.GetGoldenPuzzle(theme, gate) <= 0;
    }

    // The hero steps to the door, the screen fades out and the stage loads: a theme's stage 1 and its secret stages
    // 21 and 22 through their story cut scene (as GameClear.OnSelectNextLevel), the others at once with GamePlay
    // on top (as UnderWorldPanel).
    IEnumerator SelectStageProcess(int theme, int level)
    {
        GameContext gc = GameContext.GetInstance;
        gc.UIButtonController.SetButtonEnabled(false);
        gc.ThemeLevel = theme;
        gc.stageLevel = level;
        SaveDataManager.GetInstance.SetLastPlayThemeAndLevel();
        gc.IsBackFromInGame = true;

        FindObjectOfType<HeroInMainMenu>().SetAnnePosition(theme, level);
        gc.Audio.PlaySound("snd_UI_levelSelect_AnneTeleport");
        gc.Audio.PlaySound("snd_Door_open");
        yield return new WaitForSeconds(0.5f);

        FullScreenFadeAnimation fade = GameObject.Find("TitlePanel").GetComponent<FullScreenFadeAnimation>();
        if (fade != null)
        {
            fade.SetScreenOverlayColor(new Color(0, 0, 0, 0));
            fade.StartFade(new Color(0, 0, 0, 1), 1f);
            while (!fade.IsFadeComplete)
                yield return 0;
        }
        gc.Audio.OffBGM();

        LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.INGAME;
        if (level == 1 || level == 21 || level == 22)
        {
            SceneManager.LoadScene("StoryCutScene");
        }
        else
        {
            SceneManager.LoadScene("theme" + theme.ToString("00"));
            SceneManager.LoadScene("GamePlay", LoadSceneMode.Additive);
        }
    }
}
