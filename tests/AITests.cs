using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AITests : EngineTest
{
    static BattleDirector Director { get { return BattleDirector.GetInstance(); } }
    static CharacterObj Chess(string id) { return (CharacterObj)Director.GetBoardObj().GetChessByID(id); }
    static MapObj Map(float x, float y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }
    static AStar_Node Node(float x, float y) { return Director.GetFindPathMod().GetNodeWithXY(x, y); }

    static bool Playing(string team)
    {
        BattleCtrl battle = Director.GetBattleCtrl();
        return battle != null && battle.status == BattleStatus.PLAY && battle.turnTeam.id == team;
    }

    static List<CharacterObj> PlayerPieces()
    {
        return Director.GetTeamManager()["player"].chessList.FindAll(c => c.map != null);
    }

    static int NearestPlayer(CharacterObj chess)
    {
        int nearest = int.MaxValue;
        foreach (CharacterObj player in PlayerPieces())
            nearest = Mathf.Min(nearest, MapUtil.GetDistance(chess.map.position, player.map.position));
        return nearest;
    }

    /// <summary>The player presses on the first tile, drags over the others and releases.</summary>
    static void Draw(params float[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(Map(xy[i], xy[i + 1]).transform.position);
            Input.SetMouseButton(0, true);
            Frames(1);
        }
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    [Fact]
    public void AfterThePlayersTurnEachEnemyPieceOnTheBoardGoesForThePlayerInTurn()
    {
        StartLevel1();
        // The knight is off the board, so it does not play.
        Director.GetBoardObj().KickChess(Chess("e_knight"));
        CharacterObj[] enemies = { Chess("e_gunner"), Chess("e_lancer"), Chess("e_nidalap") };
        int[] nearestBefore = System.Array.ConvertAll(enemies, NearestPlayer);
        float playerHp = PlayerPieces().ConvertAll(c => c.hp).Sum();

        Director.GetBattleCtrl().TurnEnd();
        List<CharacterObj> order = new List<CharacterObj>();
        Assert.True(RunUntil(() => {
            CharacterObj running = Director.GetRunPathMod().currentChess;
            if (running != null && !order.Contains(running)) order.Add(running);
            return Playing("player");
        }));

        Assert.Equal(enemies, order);
        for (int i = 0; i < enemies.Length; i++)
            Assert.True(NearestPlayer(enemies[i]) < nearestBefore[i], enemies[i].id);
        // The lancer's dash hurts the priest.
        Assert.True(PlayerPieces().ConvertAll(c => c.hp).Sum() < playerHp);
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void APieceTheFighterHurtGoesForTheFighterRatherThanTheNearestPiece()
    {
        StartLevel1();
        CharacterObj fighter = Chess("p_fighter"), nidalap = Chess("e_nidalap");
        // The fighter walks up, punches the nidalap and walks away; the priest is put nearer it.
        Draw(1, 1, 1, 2, 1, 3, 2, 4, 0, 2, 0, 1);
        Assert.True(RunUntil(() => fighter.map == Map(0, 1) && Director.GetRunPathMod().status == RunPathStatus.IDLE));
        Director.GetBoardObj().MoveChessToMap(Chess("p_priest"), Map(3, 4));
        Assert.Equal(nidalap.hpMax - 1, nidalap.hp);
        Assert.True(NearestPlayer(nidalap) < MapUtil.GetDistance(nidalap.map.position, fighter.map.position));

        Director.GetBattleCtrl().TurnEnd();
        Assert.True(RunUntil(() => Playing("player")));

        Assert.Equal(1, MapUtil.GetDistance(nidalap.map.position, fighter.map.position));
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void TheRouteGoesAroundPiecesEndsOnATakenTargetAndIsNullWhenCutOff()
    {
        StartLevel1();
        FindPathMod finder = Director.GetFindPathMod();

        // The box at 3,3 stands on the straight line from 2,2 to 4,4.
        List<AStar_Node> route = finder.FindPath(Node(2, 2), Node(4, 4));
        Assert.Equal(4, route.Count);
        Assert.True(route.TrueForAll(n => Map(n.x, n.y).chess == null));

        route = finder.FindPath(Node(2, 4), Node(1, 1));
        Assert.Equal(4, route.Count);
        Assert.Same(Node(1, 1), route[3]);

        // 5,0 loses the only tiles next to it.
        Director.GetBoardObj().RemoveMapByPos(new Vector2(5, 1));
        Director.GetBoardObj().RemoveMapByPos(new Vector2(4, 0));
        finder.UpdateToBoard(Director.GetBoardObj());
        Assert.Null(finder.FindPath(Node(2, 4), Node(5, 0)));
    }

    [Fact]
    public void TheTargetIsTheMostHatedPieceOnTheBoardElseTheNearestElseNone()
    {
        StartLevel1();
        // The director gave each enemy piece its unit before the first turn.
        AIUnitObj unit = Chess("e_nidalap").GetComponent<AIUnitObj>();
        // The fighter is 3 hex steps away; the priest, at (+2,-2), is 4.
        Assert.Same(Chess("p_fighter").map, unit.targetComp.GetTarget(unit));

        unit.hateDict[Chess("p_una")] = 1;
        unit.hateDict[Chess("p_priest")] = 3;
        Assert.Same(Chess("p_priest").map, unit.targetComp.GetTarget(unit));

        Director.GetBoardObj().KickChess(Chess("p_priest"));
        Assert.Same(Chess("p_fighter").map, unit.targetComp.GetTarget(unit));

        foreach (CharacterObj player in PlayerPieces()) Director.GetBoardObj().KickChess(player);
        Assert.Null(unit.targetComp.GetTarget(unit));
    }

    [Fact]
    public void APathActsOntoATakenTileOrOverItAndStopsAtTheFirstStepWithNoAction()
    {
        StartLevel1();
        AIPathComp pathComp = Chess("e_nidalap").GetComponent<AIUnitObj>().pathComp;
        PathData path = null;
        System.Action<object> found = p => path = (PathData)p;
        Director.GetBoardObj().MoveChessToMap(Chess("e_nidalap"), Map(1, 2));

        // The fighter punches the nidalap next to it and stays.
        pathComp.FindPath(Chess("p_fighter"), Map(1, 2), found);
        Assert.Equal(2, path.GetCount());
        Assert.IsType<ActionData_Punch>(path.GetTangentOfIndex(1).action);
        Assert.Same(Map(1, 2), path.GetEndMap());
        Assert.Same(Map(1, 1), path.GetTangentOfIndex(1).action.nextMap);

        // The nidalap has no blow onto the fighter: it slashes over it to the tile beyond.
        pathComp.FindPath(Chess("e_nidalap"), Map(1, 1), found);
        Assert.Equal(2, path.GetCount());
        Assert.IsType<ActionData_NidalapSlash>(path.GetTangentOfIndex(1).action);
        Assert.Same(Map(1, 0), path.GetEndMap());

        // The knight walks next to the priest, then can neither hit it nor pass over it onto Una.
        pathComp.FindPath(Chess("e_knight"), Map(4, 2), found);
        Assert.Equal(2, path.GetCount());
        Assert.Same(Map(5, 3), path.GetEndMap());

        Director.GetBoardObj().MoveChessToMap(Chess("e_knight"), Map(5, 3));
        pathComp.FindPath(Chess("e_knight"), Map(4, 2), found);
        Assert.Null(path);
        path = new PathData();
        pathComp.FindPath(Chess("e_knight"), null, found);
        Assert.Null(path);
    }

    [Fact]
    public void WhenThePlayersLastMoveKillsTheFirstEnemy_EveryOtherEnemyPlaysTheNextTurn()
    {
        // A level script built as LevelCtrl builds one: the camera rig, then the script.
        Object.Instantiate((GameObject)Resources.Load("Prefab/Camera")).name = "Camera";
        string maps = string.Join(",", Enumerable.Range(0, 36).Select(i => "[" + i / 6 + "," + i % 6 + "]"));
        ProcessManager.GetInstance().ReadJson("[{\"node\":\"ProcessNode_AutoStart\",\"nextNodeList\":[{\"node\":\"ProcessNode_General\",\"eventList\":["
            + "{\"event\":\"ProcessEvent_BattleInitial\",\"controlAbleTeamList\":[\"player\"],\"aiTeamList\":[\"enemy\"]},"
            + "{\"event\":\"ProcessEvent_CreateBoard\",\"mapList\":[" + maps + "]},"
            + "{\"event\":\"ProcessEvent_CreateTeam\",\"teamName\":\"player\",\"enemyTeamList\":[\"enemy\"]},"
            + "{\"event\":\"ProcessEvent_CreateTeam\",\"teamName\":\"enemy\",\"enemyTeamList\":[\"player\"],\"aiDirector\":\"AIDirectorObj\"},"
            + "{\"event\":\"ProcessEvent_CreateCharacter\",\"teamName\":\"player\",\"members\":{\"p_fighter\":{\"prefabName\":\"Fighter\",\"overrideDict\":{\"atk\":5}}}},"
            + "{\"event\":\"ProcessEvent_CreateCharacter\",\"teamName\":\"enemy\",\"members\":{\"e_archer\":{\"prefabName\":\"Archer\",\"overrideDict\":{\"hp\":1}},"
            + "\"e_lancer\":{\"prefabName\":\"Lancer\"},\"e_gunner\":{\"prefabName\":\"Gunner\"},\"e_niro\":{\"prefabName\":\"Niro\"}}},"
            + "{\"event\":\"ProcessEvent_PutChess\",\"chessMapPairDict\":{\"p_fighter\":{\"x\":1,\"y\":1},\"e_archer\":{\"x\":1,\"y\":2},"
            + "\"e_lancer\":{\"x\":5,\"y\":5},\"e_gunner\":{\"x\":5,\"y\":3},\"e_niro\":{\"x\":3,\"y\":5}}},"
            + "{\"event\":\"ProcessEvent_BattleStart\"}],\"conditionList\":[]}]}]");
        Assert.True(RunUntil(() => Playing("player")));
        CharacterObj archer = Chess("e_archer");
        CharacterObj[] others = { Chess("e_lancer"), Chess("e_gunner"), Chess("e_niro") };
        MapObj[] before = System.Array.ConvertAll(others, c => c.map);

        Draw(1, 1, 1, 2);
        Assert.True(RunUntil(() => Playing("enemy")));
        Assert.True(RunUntil(() => Playing("player")));

        Assert.False(archer.IsAliveOnBoard());
        for (int i = 0; i < others.Length; i++)
            Assert.True(others[i].map != before[i], others[i].id);
    }
}
