/*
 * Acts as the battle's central registry. InitBase builds each module as a child GameObject of this
 * director and keeps a reference to it, and other code reaches the modules through the getters on
 * the static instance. InitBoardObj swaps the active board and points path finding at it. The
 * module fields stay null until InitBase has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleDirector : MonoBehaviour {

    public static BattleDirector instance;

    public InputCtrl inputCtrl;
    public BattleCtrl battleCtrl;
    public DrawPathMod drawPathMod;
	public RunPathMod runPathMod;
    public FindPathMod findPathMod;
    public CameraMod cameraMod;
    public BoardObj boardObj;
	public TeamManager teamManager;
	public UI_Manager uiManager;

    public List<string> controlAbleTeamList = new List<string>();

    /**
     * 實體化 BattleDirector
     */
    public static BattleDirector GetInstance() {
        // Lazily creates a director on a new GameObject when none is registered; InitBase later
        // replaces this reference with the calling component.
        if(instance == null) {
            GameObject obj = new GameObject("BattleDirector");
            instance = obj.AddComponent<BattleDirector>();
        }
        return instance;
    }

	void Awake() {
	}

    // Use this for initialization
    void Start() {
    }

    // 取得 InputCtrl
    public InputCtrl GetInputCtrl() {
        return inputCtrl;
    }

    // 取得 BattleCtrl
    public BattleCtrl GetBattleCtrl() {
        return battleCtrl;
    }

    public CameraMod GetCameraMod() {
        return cameraMod;
    }

    // 取得 DrawPathMod
    public DrawPathMod GetDrawPathMod() {
        return drawPathMod;
    }

	public RunPathMod GetRunPathMod() {
		return runPathMod;
	}

    // 取得 FindPathMod
    public FindPathMod GetFindPathMod() {
        return findPathMod;
    }

    public BoardObj GetBoardObj() {
        return boardObj;
    }
    
	public TeamManager GetTeamManager() {
		return teamManager;
	}

	public UI_Manager GetUIManager() {
		return uiManager;
	}

	// 初始化 基本 模組
	public void InitBase() {
		// Set first so that modules calling GetInstance while being added, such as CameraMod in
		// Awake, get this director and not a new empty one.
		instance = this;
		// Created before cameraMod because Unity runs CameraMod.Awake inside AddComponent, and
		// that Awake registers a listener on this InputCtrl.
		inputCtrl = newGObj("inputCtrl").AddComponent<InputCtrl>();
		teamManager = newGObj("teamManager").AddComponent<TeamManager>();

		uiManager = newGObj("uiManager").AddComponent<UI_Manager>();
		uiManager.Init();

		cameraMod = newGObj("cameraMod").AddComponent<CameraMod>();
		cameraMod.Init();

		battleCtrl = newGObj("battleCtrl").AddComponent<BattleCtrl>();

        drawPathMod = newGObj("drawPathMod").AddComponent<DrawPathMod>();
        drawPathMod.battleDirector = this;

		runPathMod = newGObj("runPathMod").AddComponent<RunPathMod>();
		runPathMod.battleDirector = this;


        findPathMod = new FindPathMod();

		// Runs last, after every module field has been assigned.
		battleCtrl.Init();
	}

    // 初始化 棋盤資料
    public void InitBoardObj(BoardObj board) {

        BoardObj oldBoardObj = boardObj;

        boardObj = board;
        // The new board is in place and path finding points at it before the old board is removed.
        findPathMod.UpdateToBoard(boardObj);

        //移除舊的 boardObj
        if (oldBoardObj != null) {

            oldBoardObj.Remove();

        }
    }

    public GameObject newGObj(string name){
        GameObject newObj = new GameObject(name);
        // Parenting keeps every module under the director in the hierarchy.
        newObj.transform.SetParent(gameObject.transform);
        return newObj;
    }

}
