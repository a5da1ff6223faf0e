using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 戰鬥 UI : the root that every battle panel is created under, the opening, turning and ending
/// banners, the pieces' HP bars and the skip button.
/// </summary>
public class UI_Manager : MonoBehaviour {

    public GameObject uiRoot;
    public string startText = "Battle Start";

    public event Action onTurningFinish = () => { };
    public event Action onSkipBtnDown = () => { };
    public event Action onSkipBtnUp = () => { };

    private Queue<UI_CharacterData> hpBarPool = new Queue<UI_CharacterData>();

    public void Init() {
        uiRoot = new GameObject("UIRoot");
        uiRoot.transform.SetParent(transform);
    }

    public GameObject CreateUIObj(string prefabPath) {
        GameObject obj = Instantiate((GameObject)Resources.Load(prefabPath));
        obj.transform.SetParent(uiRoot.transform, false);
        return obj;
    }

    public void PlayStart() {
        showBanner("Prefab/UI/Panel_Start", startText, Color.white);
    }

    /// <summary>
    /// Shows the team's turn text in its colour; onTurningFinish is raised when the banner goes.
    /// </summary>
    public void PlayTurning(UI_TeamData teamData) {
        FXObj banner = showBanner("Prefab/UI/Panel_Turning", teamData.roundTurnText, teamData.teamColor);
        banner.onDone += () => { onTurningFinish(); };
    }

    public void PlayEnding(string text) {
        showBanner("Prefab/UI/Panel_Ending", text, Color.white);
    }

    /// <summary>
    /// Gives the piece an HP bar, taking back one whose piece has left the board.
    /// </summary>
    public void ReUseHPBar(CharacterObj chess) {
        UI_CharacterData bar;
        if (hpBarPool.Count > 0) {
            bar = hpBarPool.Dequeue();
            bar.gameObject.SetActive(true);
        } else {
            bar = CreateUIObj("Prefab/UI/Panel_HPBar").GetComponent<UI_CharacterData>();
        }
        bar.chess = chess;
        chess.infoComp.ui_Data = bar;

        Action onDeactive = null;
        onDeactive = () => {
            chess.onDeactive -= onDeactive;
            bar.chess = null;
            bar.gameObject.SetActive(false);
            hpBarPool.Enqueue(bar);
        };
        chess.onDeactive += onDeactive;
    }

    // The skip button calls these on its press and release.
    public void SkipBtnDown() {
        onSkipBtnDown();
    }

    public void SkipBtnUp() {
        onSkipBtnUp();
    }

    private FXObj showBanner(string prefabPath, string text, Color color) {
        GameObject banner = CreateUIObj(prefabPath);
        Text bannerText = banner.GetComponentsInChildren<Text>()[0];
        bannerText.color = color;
        bannerText.text = text;
        return banner.GetComponent<FXObj>();
    }
}
