using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 戰鬥流程 : teams take turns in the order they were added. A turn shows the team's banner
/// (TURNING), then the team plays (PLAY): the AI director for an AI team, the player's paths for a
/// controllable one; it ends (TURNEND) and the next team with pieces on the board goes. When an
/// ending's condition completes the battle is FINISH and the ending's node begins.
/// </summary>
public class BattleCtrl : MonoBehaviour {

    public BattleStatus status;
    public List<string> controlAbleTeamList = new List<string>();
    public List<string> aiTeamList = new List<string>();
    public TeamObj turnTeam;

    public event Action onTurnEndBefore = () => { };

    private BattleDirector battleDirector;
    private List<TeamObj> teamList = new List<TeamObj>();
    private bool isStarted;
    private BattleStatus statusBeforePause;
    private Action heldStep;
    private List<ProcessCondition> endingConditionList = new List<ProcessCondition>();
    private List<ProcessNode> endingNodeList = new List<ProcessNode>();

    void Update() {
        if (status == BattleStatus.FINISH) {
            return;
        }
        for (int i = 0; i < endingConditionList.Count; i++) {
            if (endingConditionList[i] != null && endingConditionList[i].isComplete) {
                finish(i);
                return;
            }
        }
    }

    public void Init() {
        battleDirector = BattleDirector.GetInstance();
    }

    public void AddTeamToBattle(TeamObj team) {
        if (!teamList.Contains(team)) {
            teamList.Add(team);
        }
    }

    public void AddEnding(string name, ProcessCondition condition, ProcessNode node) {
        endingConditionList.Add(condition);
        endingNodeList.Add(node);
        if (isStarted && condition != null) {
            condition.Begin();
        }
    }

    public void StartBattle() {
        isStarted = true;
        foreach (ProcessCondition condition in endingConditionList) {
            if (condition != null) {
                condition.Begin();
            }
        }
        TeamObj first = nextTeam(-1);
        if (first != null) {
            step(() => startTurn(first));
        }
    }

    /// <summary>
    /// Called when the turning banner is over: the turn team starts to play.
    /// </summary>
    public void OnTurningFinish() {
        step(() => {
            status = BattleStatus.PLAY;
            if (turnTeam != null && turnTeam.aiDirector != null) {
                turnTeam.aiDirector.PlayTeam();
            }
        });
    }

    /// <summary>
    /// Ends the turn team's turn and gives the next team with pieces on the board its turn.
    /// </summary>
    public void TurnEnd() {
        step(() => {
            onTurnEndBefore();
            status = BattleStatus.TURNEND;
            TeamObj next = nextTeam(teamList.IndexOf(turnTeam));
            if (next != null) {
                startTurn(next);
            }
        });
    }

    public void Pause() {
        if (status == BattleStatus.PAUSE || status == BattleStatus.FINISH) {
            return;
        }
        statusBeforePause = status;
        status = BattleStatus.PAUSE;
    }

    public void Resume() {
        if (status != BattleStatus.PAUSE) {
            return;
        }
        status = statusBeforePause;
        Action held = heldStep;
        heldStep = null;
        if (held != null) {
            held();
        }
    }

    //private method=====================================

    // A step of the turn flow waits while the battle is paused and is dropped once it is finished.
    private void step(Action action) {
        if (status == BattleStatus.FINISH) {
            return;
        }
        if (status == BattleStatus.PAUSE) {
            heldStep = action;
            return;
        }
        action();
    }

    private void startTurn(TeamObj team) {
        turnTeam = team;
        status = BattleStatus.TURNING;
        UI_Manager uiManager = battleDirector.GetUIManager();
        Action onFinish = null;
        onFinish = () => {
            uiManager.onTurningFinish -= onFinish;
            OnTurningFinish();
        };
        uiManager.onTurningFinish += onFinish;
        uiManager.PlayTurning(team.UI_Info);
    }

    private TeamObj nextTeam(int fromIndex) {
        for (int i = 1; i <= teamList.Count; i++) {
            TeamObj team = teamList[(fromIndex + i + teamList.Count) % teamList.Count];
            foreach (CharacterObj chess in team.chessList) {
                if (chess.IsAliveOnBoard() && chess.map != null) {
                    return team;
                }
            }
        }
        return null;
    }

    private void finish(int endingIndex) {
        status = BattleStatus.FINISH;
        heldStep = null;
        foreach (ProcessCondition condition in endingConditionList) {
            if (condition != null) {
                condition.End();
            }
        }
        if (endingNodeList[endingIndex] != null) {
            endingNodeList[endingIndex].Begin();
        }
    }
}
