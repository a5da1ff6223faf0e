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

    // Index in team.chessList of the next piece to play.
    private int playIndex;

    void Awake() {
        targetComp = gameObject.AddComponent<AITargetComp>();
        pathComp = gameObject.AddComponent<AIPathComp>();
    }

    // The team's pieces are created beside the team in the same frame, so their units are here
    // before the first turn and count the hurts of the player's turn.
    void Start() {
        foreach (CharacterObj chess in team.chessList) {
            getUnit(chess);
        }
    }

    public void PlayTeam() {
        status = AIDirectStatus.SETTING;
        playIndex = 0;
        status = AIDirectStatus.ACTING;
        playNext();
    }

    /// <summary>
    /// Plays the next piece alive on the board; after the last one the turn ends.
    /// </summary>
    private void playNext() {
        while (playIndex < team.chessList.Count) {
            CharacterObj chess = team.chessList[playIndex++];
            if (chess.IsAliveOnBoard() && chess.map != null) {
                getUnit(chess).PlayChess();
                return;
            }
        }
        status = AIDirectStatus.FINISH;
        BattleDirector.GetInstance().GetBattleCtrl().TurnEnd();
    }

    private AIUnitObj getUnit(CharacterObj chess) {
        AIUnitObj unit = chess.GetComponent<AIUnitObj>();
        if (unit == null) {
            unit = chess.gameObject.AddComponent<AIUnitObj>();
            unit.Init(chess);
            unit.SetTargetComp(targetComp);
            unit.SetPathComp(pathComp);
            unit.onPlayFinish += playNext;
        }
        return unit;
    }
}
