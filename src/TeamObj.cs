using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 隊伍 : a team's pieces, the teams it fights, its AI director when the computer plays it, and what
/// the UI shows of it.
/// </summary>
public class TeamObj : MonoBehaviour {

    public string id;
    public List<string> enemyTeamList = new List<string>();
    public List<CharacterObj> chessList = new List<CharacterObj>();
    public AIDirectorObj aiDirector;
    public UI_TeamData UI_Info;

    public void AddChess(CharacterObj chess) {
        if (!chessList.Contains(chess)) {
            chessList.Add(chess);

            // A piece recovered to the pool leaves the team, so it can be reused for another one.
            Action onDeactive = null;
            onDeactive = () => {
                chess.onDeactive -= onDeactive;
                chessList.Remove(chess);
            };
            chess.onDeactive += onDeactive;
        }
    }
}
