using System;
using UnityEngine;

/// <summary>
/// Plays the part of Unity's player: sets the screen, loads the level (the first argument, Level_1
/// by default) and runs its frames. Each further argument is one move of the player, a path of
/// tiles such as "1,1>2,2", drawn with the mouse when the battle waits for the player. At the end it
/// prints each piece: id, team, hp, tile.
/// </summary>
public static class Play {

    const float Frame = 1 / 30f;
    const int MaxFrames = 30 * 300;

    public static void Main(string[] args) {
        Screen.width = 1280;
        Screen.height = 720;
        LevelCtrl.Load(args.Length > 0 ? args[0] : "Level_1");

        for (int i = 1; i < args.Length; i++) {
            if (!runUntil(waitsForPlayer)) {
                break;
            }
            drawPath(args[i]);
        }
        runUntil(() => waitsForPlayer() || isFinished());
        printPieces();
    }

    static bool waitsForPlayer() {
        BattleDirector director = BattleDirector.instance;
        if (director == null || director.GetBattleCtrl() == null) {
            return false;
        }
        BattleCtrl battle = director.GetBattleCtrl();
        return battle.status == BattleStatus.PLAY && battle.controlAbleTeamList.Contains(battle.turnTeam.id)
            && director.GetRunPathMod().status == RunPathStatus.IDLE;
    }

    static bool isFinished() {
        BattleDirector director = BattleDirector.instance;
        return director != null && director.GetBattleCtrl() != null && director.GetBattleCtrl().status == BattleStatus.FINISH;
    }

    static bool runUntil(Func<bool> condition) {
        for (int i = 0; i < MaxFrames; i++) {
            Engine.Tick(Frame);
            if (condition()) {
                return true;
            }
        }
        return false;
    }

    // Presses on the first tile, moves over each next tile a frame apart, and releases.
    static void drawPath(string path) {
        string[] tiles = path.Split('>');
        for (int i = 0; i < tiles.Length; i++) {
            string[] xy = tiles[i].Split(',');
            MapObj map = MapUtil.GetMapByVec2(new Vector2(float.Parse(xy[0]), float.Parse(xy[1])));
            if (map == null) {
                Console.WriteLine("No tile " + tiles[i]);
                break;
            }
            Input.mousePosition = Camera.main.WorldToScreenPoint(map.transform.position);
            Input.SetMouseButton(0, true);
            Engine.Tick(Frame);
        }
        Input.SetMouseButton(0, false);
        Engine.Tick(Frame);
    }

    static void printPieces() {
        BattleDirector director = BattleDirector.instance;
        if (director == null || director.GetTeamManager() == null) {
            return;
        }
        foreach (object team in director.GetTeamManager().teamDict.Values) {
            foreach (CharacterObj chess in ((TeamObj)team).chessList) {
                string tile = chess.map != null ? chess.map.name : "-";
                Console.WriteLine(chess.id + " " + ((TeamObj)team).id + " hp " + chess.hp + " tile " + tile);
            }
        }
    }
}
