using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI路徑 : turns the A* route from a piece to its target into a PathData as the player draws one,
/// one tangent per step the piece has an action for.
/// </summary>
public class AIPathComp : MonoBehaviour {
    public AIPathStatus status;

    /// <summary>
    /// Calls back with the path, or with null when there is no target or no step.
    /// </summary>
    public void FindPath(CharacterObj chess, MapObj targetMap, System.Action<object> callback) {
        status = AIPathStatus.FINDING;
        PathData path = targetMap == null ? null : buildPath(chess, targetMap);
        status = AIPathStatus.FOUND;
        callback(path);
    }

    private PathData buildPath(CharacterObj chess, MapObj targetMap) {
        FindPathMod finder = BattleDirector.GetInstance().GetFindPathMod();
        List<AStar_Node> route = finder.FindPath(
            finder.GetNodeWithXY(chess.map.position.x, chess.map.position.y),
            finder.GetNodeWithXY(targetMap.position.x, targetMap.position.y));
        if (route == null) {
            return null;
        }

        PathData path = new PathData();
        MapObj fromMap = chess.map;
        path.AddTangent(new TangentData(null, fromMap, null));
        for (int i = 1; i < route.Count; i++) {
            MapObj toMap = MapUtil.GetMapByVec2(new Vector2(route[i].x, route[i].y));
            // A jump over the tile before may already have landed here.
            if (toMap == fromMap) {
                continue;
            }
            ActionData action = getAction(chess, fromMap, toMap);
            // A taken tile it can't act onto is passed over to the tile beyond on the same line.
            if (action == null && toMap.chess != null) {
                toMap = MapUtil.GetMapByVec2(toMap.position * 2 - fromMap.position);
                action = toMap == null ? null : getAction(chess, fromMap, toMap);
            }
            if (action == null) {
                break;
            }
            path.AddTangent(new TangentData(fromMap, toMap, action));
            fromMap = action.nextMap;
        }
        return path.GetCount() > 1 ? path : null;
    }

    private ActionData getAction(CharacterObj chess, MapObj fromMap, MapObj toMap) {
        DictSO request = new DictSO();
        request.Add("fromMap", fromMap);
        request.Add("toMap", toMap);
        ActionData action = chess.GetAction(request);
        if (action == null) {
            return null;
        }
        ActionData copy = action.GetCopy();
        copy.SetArgs(request);
        return copy;
    }
}
