using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 畫路徑 : the player's path drawing. A press on a piece of the controllable turn team starts a
/// path, a drag onto a tile adds the step its action allows (or rolls back to a tile already on the
/// path), and the release runs the path. When every piece of the team on the board has moved, the
/// turn ends.
/// </summary>
public class DrawPathMod : MonoBehaviour {

    public DrawPathStatus status;
    public BattleDirector battleDirector;

    private DrawPath_HelpComp helpComp;
    private PathData path;
    private CharacterObj chess;
    private List<CharacterObj> movedList = new List<CharacterObj>();

    void Awake() {
        helpComp = gameObject.AddComponent<DrawPath_HelpComp>();
    }

    void Start() {
        // Above CameraMod's 1, since the camera keeps every release; a two-finger or right-button
        // press is passed on to the camera.
        battleDirector.GetInputCtrl().AddListener(new InputListener(2, OnInput));
        battleDirector.GetBattleCtrl().onTurnEndBefore += onTurnEnd;
    }

    public bool OnInput(DictSO data) {
        GameObject hitObj = data["hitObj"] as GameObject;
        MapObj map = hitObj == null ? null : hitObj.GetComponent<MapObj>();
        switch ((string)data["type"]) {
            case "down":
                return int.Parse(data["inputCount"].ToString()) <= 1 && onInputDown(map);
            case "drag":
                return onInputDrag(map);
            case "up":
                return onInputUp();
        }
        return false;
    }

    //private method=====================================

    private bool onInputDown(MapObj map) {
        BattleCtrl battleCtrl = battleDirector.GetBattleCtrl();
        if (map == null || status != DrawPathStatus.NOTHING || battleCtrl.status != BattleStatus.PLAY) {
            return false;
        }
        CharacterObj target = map.chess as CharacterObj;
        if (target == null || target.team != battleCtrl.turnTeam || movedList.Contains(target)
            || !battleCtrl.controlAbleTeamList.Contains(target.team.id)) {
            return false;
        }
        chess = target;
        path = new PathData();
        path.AddTangent(new TangentData(null, map, null));
        status = DrawPathStatus.RUNNING;
        helpComp.SetStart(map);
        showMoveable();
        return true;
    }

    private bool onInputDrag(MapObj map) {
        if (status != DrawPathStatus.RUNNING) {
            return false;
        }
        if (map == null || map == path.GetEndMap()) {
            return true;
        }
        int index = path.GetIndexOfMap(map);
        if (index >= 0) {
            // The steps dropped by the rollback take their action copies with them.
            for (int i = index + 1; i < path.GetCount(); i++) {
                Destroy(path.GetTangentOfIndex(i).action.gameObject);
            }
            path.Rollback(index);
        } else {
            MapObj fromMap = standMap();
            DictSO request = stepRequest(fromMap, map);
            ActionData action = chess.GetAction(request);
            if (action == null) {
                return true;
            }
            ActionData copy = action.GetCopy();
            copy.SetArgs(request);
            path.AddTangent(new TangentData(fromMap, map, copy));
        }
        helpComp.SetEnd(map);
        showMoveable();
        return true;
    }

    private bool onInputUp() {
        if (status != DrawPathStatus.RUNNING) {
            return false;
        }
        helpComp.ClearPath();
        if (path.GetCount() <= 1) {
            status = DrawPathStatus.NOTHING;
            path = null;
            return true;
        }
        status = DrawPathStatus.ACTING;
        battleDirector.GetRunPathMod().onDone += onRunDone;
        battleDirector.GetRunPathMod().RunPath(path, chess);
        return true;
    }

    private void onRunDone() {
        battleDirector.GetRunPathMod().onDone -= onRunDone;
        status = DrawPathStatus.NOTHING;
        path = null;
        movedList.Add(chess);
        helpComp.SetAlreadyMove(chess);

        BattleCtrl battleCtrl = battleDirector.GetBattleCtrl();
        foreach (CharacterObj teamChess in battleCtrl.turnTeam.chessList) {
            if (teamChess.IsAliveOnBoard() && teamChess.map != null && !movedList.Contains(teamChess)) {
                return;
            }
        }
        battleCtrl.TurnEnd();
    }

    private void onTurnEnd() {
        movedList.Clear();
        helpComp.ClearAlreadyMove();
    }

    // Where the piece stands after the path so far: the last step's landing tile, or the start.
    private MapObj standMap() {
        TangentData last = path.GetLastTangent();
        return last.action == null ? last.map : last.action.nextMap;
    }

    // Tints the tiles the piece can reach from where it stands with an action it can use there.
    private void showMoveable() {
        MapObj fromMap = standMap();
        List<MapObj> list = new List<MapObj>();
        foreach (MapObj map in chess.GetMoveable(fromMap).Keys) {
            if (chess.GetAction(stepRequest(fromMap, map)) != null) {
                list.Add(map);
            }
        }
        helpComp.SetMoveAble(list);
    }

    private DictSO stepRequest(MapObj fromMap, MapObj toMap) {
        DictSO request = new DictSO();
        request.Add("fromMap", fromMap);
        request.Add("toMap", toMap);
        return request;
    }
}
