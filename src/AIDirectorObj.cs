using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI指令端口 : plays an AI team's turn, each of its pieces alive on the board one after the other
/// through the piece's AIUnitObj, then ends the turn.
/// </summary>
public class AIDirectorObj : MonoBehaviour {
    public AIDirectStatus status;
    public TeamObj team;

    private AITargetComp targetComp;
    private AIPathComp pathComp;
    // The team's pieces as the turn started, and the index in it of the next piece to play.
    private List<CharacterObj> playList;
    private int playIndex;

    void Awake() {
        targetComp = gameObject.AddComponent<AITargetComp>();
        pathComp = gameObject.AddComponent<AIPathComp>();
    }

    // The level creates the team's pieces in the frame it creates the team, so their units listen
    // for hurts from the first turn on.
    void Start() {
        setUnits();
    }

    public void PlayTeam() {
        status = AIDirectStatus.SETTING;
        setUnits();
        playList = new List<CharacterObj>(team.chessList);
        playIndex = 0;
        status = AIDirectStatus.ACTING;
        playNext();
    }

    /// <summary>
    /// Plays the next piece alive on the board; after the last one the turn ends.
    /// </summary>
    private void playNext() {
        while (playIndex < playList.Count) {
            CharacterObj chess = playList[playIndex++];
            if (chess.IsAliveOnBoard() && chess.map != null) {
                chess.GetComponent<AIUnitObj>().PlayChess();
                return;
            }
        }
        status = AIDirectStatus.FINISH;
        BattleDirector.GetInstance().GetBattleCtrl().TurnEnd();
    }

    // Gives each piece of the team that has none its unit.
    private void setUnits() {
        foreach (CharacterObj chess in team.chessList) {
            if (chess.GetComponent<AIUnitObj>() == null) {
                AIUnitObj unit = chess.gameObject.AddComponent<AIUnitObj>();
                unit.Init(chess);
                unit.SetTargetComp(targetComp);
                unit.SetPathComp(pathComp);
                unit.onPlayFinish += playNext;
            }
        }
    }
}
