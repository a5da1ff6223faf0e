using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI目標 : the tile a unit goes for, that of the piece it hates most while that one is alive on the
/// board, else that of the nearest piece of the teams its team fights.
/// </summary>
public class AITargetComp : MonoBehaviour {

    public MapObj GetTarget(AIUnitObj unit) {
        List<KeyValuePair<CharacterObj, int>> hateList = unit.GetSortedHateList();
        if (hateList.Count > 0 && isOnBoard(hateList[0].Key)) {
            return hateList[0].Key.map;
        }

        MapObj target = null;
        int minDistance = int.MaxValue;
        TeamManager teamManager = BattleDirector.GetInstance().GetTeamManager();
        foreach (string teamId in unit.chess.GetTeam().enemyTeamList) {
            foreach (CharacterObj chess in teamManager.GetOrCreateTeam(teamId).chessList) {
                if (!isOnBoard(chess)) {
                    continue;
                }
                int distance = MapUtil.GetDistance(unit.chess.map.position, chess.map.position);
                if (distance < minDistance) {
                    minDistance = distance;
                    target = chess.map;
                }
            }
        }
        return target;
    }

    private bool isOnBoard(CharacterObj chess) {
        return chess.IsAliveOnBoard() && chess.map != null;
    }
}
