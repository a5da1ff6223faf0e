using UnityEngine;
using Xunit;

/// <summary>
/// The board, its pieces, the teams and the tile tints, run by the level script's events.
/// </summary>
public class BoardTests : EngineTest
{
    /// <summary>JSON with ' for ".</summary>
    internal static string J(string json) { return json.Replace('\'', '"'); }

    /// <summary>Runs the events as one node of a level script does, then plays a frame.</summary>
    internal static void Run(params string[] events)
    {
        ProcessManager.GetInstance().ReadJson(J("[{'node': 'ProcessNode_AutoStart', 'nextNodeList': [{'node': 'ProcessNode_General', 'eventList': ["
            + string.Join(",", events) + "]}]}]"));
        Frames(1);
    }

    /// <summary>A battle with the camera rig, as LevelCtrl builds it, begun by the events.</summary>
    internal static void Battle(params string[] events)
    {
        Object.Instantiate((GameObject)Resources.Load("Prefab/Camera")).name = "Camera";
        Run(events);
    }

    /// <summary>Level_1 until the player's turn has begun.</summary>
    internal static void PlayLevel1()
    {
        LevelCtrl.Load("Level_1");
        Assert.True(RunUntil(() => BattleDirector.instance != null && BattleDirector.instance.battleCtrl != null && BattleDirector.instance.battleCtrl.status == BattleStatus.PLAY));
    }

    /// <summary>Presses the pointer on the first tile, drags it over the others and lets go.</summary>
    internal static void Drag(params MapObj[] tiles)
    {
        foreach (MapObj tile in tiles)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(tile.transform.position);
            Input.SetMouseButton(0, true);
            Frames(1);
        }
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    internal static MapObj Tile(float x, float y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }

    internal static T Piece<T>(string id) { return GameObject.Find(id).GetComponent<T>(); }

    [Fact]
    public void CreateBoardBuildsNamedHexTilesAndANewBoardReplacesTheOldATenthOfASecondLater()
    {
        Battle("{'event': 'ProcessEvent_BattleInitial'}", "{'event': 'ProcessEvent_CreateBoard', 'mapList': [[0, 0], [2, 1]]}");
        BoardObj old = BattleDirector.GetInstance().GetBoardObj();
        MapObj tile = Tile(2, 1);
        Assert.Equal(2, old.mapList.Count);
        Assert.Same(tile, old.GetMapByPos(new Vector2(2, 1)));
        Assert.Equal(new Vector3(3, 0, 0), tile.transform.localPosition);
        Assert.Equal(Color.white, tile.GetComponent<Renderer>().material.color);

        Run("{'event': 'ProcessEvent_CreateBoard', 'mapList': [[0, 0]]}");
        Assert.NotSame(old, BattleDirector.GetInstance().GetBoardObj());
        Assert.True(tile != null);
        Frames(3);
        Assert.True(tile == null && old == null);
        Assert.Same(BattleDirector.GetInstance().GetBoardObj().mapList[0], Tile(0, 0));

        BoardObj bySize = BoardFactory.CreateBoardBySize(new Vector2(0, 0), new Vector2(2, 1));
        Assert.Equal(6, bySize.mapList.Count);
        Assert.Equal(new Vector3(3, 0, 0), bySize.GetMapByPos(new Vector2(2, 1)).transform.localPosition);
    }

    [Fact]
    public void PutChessDropsPiecesOnTheirTilesAndATakenTileSendsAPieceHoppingToAFreeNeighbour()
    {
        LevelCtrl.Load("Level_1");
        Frames(2);
        CharacterObj fighter = Piece<CharacterObj>("p_fighter");
        Assert.True(fighter.transform.position.y > 0);
        Frames(10);
        Assert.Equal(Tile(1, 1).transform.position, fighter.transform.position);
        Assert.Same(fighter, Tile(1, 1).chess);
        Assert.Equal(Tile(3, 3).transform.position, Piece<BoxObj>("box1").transform.position);

        Run("{'event': 'ProcessEvent_PutChess', 'chessMapPairDict': {'p_fighter': {'x': 3, 'y': 1}}}");
        MapObj to = fighter.map;
        Assert.Equal(1, MapUtil.GetDistance(to.position, new Vector2(3, 1)));
        Assert.Null(Tile(1, 1).chess);
        Assert.NotEqual(to.transform.position, fighter.transform.position);
        Frames(10);
        Assert.Equal(to.transform.position, fighter.transform.position);

        BoardObj board = BattleDirector.GetInstance().GetBoardObj();
        board.RemoveMap(to);
        Assert.Equal(1, MapUtil.GetDistance(to.position, fighter.map.position));
        board.KickChess(fighter);
        Assert.Null(fighter.map);
        Assert.Equal(-5, fighter.transform.position.y);
    }
}
