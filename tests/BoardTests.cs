/*
 * Drives the board through level-script JSON and through direct calls, then checks tiles, pieces,
 * teams and tile colours. J lets events be written with single quotes. Run wraps the events into
 * an AutoStart node followed by a General node, feeds that to ProcessManager and plays one frame.
 * Battle adds the camera rig and then does the same as Run. Most tests load Level_1 and play a few
 * frames so its pieces have settled before the checks.
 */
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
        // The events are joined with commas into the eventList array, so each argument must be one
        // whole JSON object.
        ProcessManager.GetInstance().ReadJson(J("[{'node': 'ProcessNode_AutoStart', 'nextNodeList': [{'node': 'ProcessNode_General', 'eventList': ["
            + string.Join(",", events) + "]}]}]"));
        Frames(1);
    }

    /// <summary>A battle with the camera rig, as LevelCtrl builds it, begun by the events.</summary>
    internal static void Battle(params string[] events)
    {
        // Instantiate names the copy Camera(Clone), so it is renamed to Camera.
        Object.Instantiate((GameObject)Resources.Load("Prefab/Camera")).name = "Camera";
        Run(events);
    }

    internal static MapObj Tile(float x, float y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, and GetComponent then throws.
    /// </summary>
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
        // Unity's == treats a destroyed object as null. Right after the new board is made the old
        // tile still exists; three frames later, a tenth of a second at 1/30 s each, both it and
        // the old board are gone.
        Assert.True(tile != null);
        Frames(3);
        Assert.True(tile == null && old == null);
        Assert.Same(BattleDirector.GetInstance().GetBoardObj().mapList[0], Tile(0, 0));

        // From (0, 0) to (2, 1) is 3 columns by 2 rows, which makes 6 tiles, placed where the
        // event-built board places them.
        BoardObj bySize = BoardFactory.CreateBoardBySize(new Vector2(0, 0), new Vector2(2, 1));
        Assert.Equal(6, bySize.mapList.Count);
        Assert.Equal(new Vector3(3, 0, 0), bySize.GetMapByPos(new Vector2(2, 1)).transform.localPosition);
    }

    [Fact]
    public void PutChessDropsPiecesOnTheirTilesHopsThemOnAndATakenTileSendsThemToAFreeNeighbour()
    {
        LevelCtrl.Load("Level_1");
        Frames(2);
        CharacterObj fighter = Piece<CharacterObj>("p_fighter");
        Assert.True(fighter.transform.position.y > 0);
        Frames(10);
        Assert.Equal(Tile(1, 1).transform.position, fighter.transform.position);
        Assert.Same(fighter, Tile(1, 1).chess);
        Assert.Same(Piece<BoxObj>("box1"), Tile(3, 3).chess);
        Assert.Equal(Tile(3, 3).transform.position, Piece<BoxObj>("box1").transform.position);

        Run("{'event': 'ProcessEvent_PutChess', 'chessMapPairDict': {'p_fighter': {'x': 1, 'y': 2}}}");
        // The old tile is freed at once while the piece is still on its way; it arrives within 10
        // frames.
        Assert.Null(Tile(1, 1).chess);
        Assert.NotEqual(Tile(1, 2).transform.position, fighter.transform.position);
        Frames(10);
        Assert.Equal(Tile(1, 2).transform.position, fighter.transform.position);

        Run("{'event': 'ProcessEvent_PutChess', 'chessMapPairDict': {'p_fighter': {'x': 3, 'y': 1}}}");
        // (3, 1) is held by Una, so the fighter lands on a tile next to it.
        Assert.Same(Piece<CharacterObj>("p_una"), Tile(3, 1).chess);
        Assert.Equal(1, MapUtil.GetDistance(fighter.map.position, new Vector2(3, 1)));
        Assert.Null(Tile(1, 2).chess);
        Frames(10);
        Assert.Equal(fighter.map.transform.position, fighter.transform.position);

        // A taken tile with no free neighbour: the piece goes off the board.
        CharacterObj una = Piece<CharacterObj>("p_una");
        // Una's target (0, 0) is held by the archer, and the other three pieces fill the tiles
        // next to it, so Una ends up with no tile.
        Run("{'event': 'ProcessEvent_PutChess', 'chessMapPairDict': {'p_fighter': {'x': 1, 'y': 1}, 'p_niro': {'x': 1, 'y': 0}, 'p_priest': {'x': 0, 'y': 1}, 'p_una': {'x': 0, 'y': 0}}}");
        Assert.Same(Piece<CharacterObj>("p_archer"), Tile(0, 0).chess);
        Assert.Null(una.map);
    }

    [Fact]
    public void RemoveMapMovesItsPieceOffFirstAndKickChessTakesAPieceOffTheBoard()
    {
        LevelCtrl.Load("Level_1");
        Frames(15);
        BoardObj board = BattleDirector.GetInstance().GetBoardObj();
        CharacterObj fighter = Piece<CharacterObj>("p_fighter");
        board.RemoveMap(Tile(1, 1));
        Assert.DoesNotContain(Tile(1, 1), board.mapList);
        // The piece on the removed tile has moved to a neighbour before the tile went.
        Assert.Equal(1, MapUtil.GetDistance(fighter.map.position, new Vector2(1, 1)));
        Assert.Same(fighter, fighter.map.chess);

        MapObj last = fighter.map;
        board.KickChess(fighter);
        Assert.Null(fighter.map);
        Assert.Null(last.chess);
        Assert.Null(board.GetChessByID("p_fighter"));
        // A kicked piece is parked at y = -5, under the board.
        Assert.Equal(-5, fighter.transform.position.y);
    }

    [Fact]
    public void TeamsGetEnemiesColourAIAndPiecesWithHPBarsAndAKickedPieceComesBackFromThePool()
    {
        LevelCtrl.Load("Level_1");
        Frames(15);
        TeamManager teams = BattleDirector.GetInstance().GetTeamManager();
        TeamObj player = teams["player"], enemy = teams["enemy"];
        Assert.Equal(new[] { "player" }, enemy.enemyTeamList);
        Assert.IsType<AIDirectorObj>(enemy.aiDirector);
        Assert.Null(player.aiDirector);
        Assert.Equal("Enemy Turn", enemy.UI_Info.roundTurnText);
        Assert.Equal(new Color(1, 0.2f, 0.2f, 1), enemy.UI_Info.teamColor);

        CharacterObj una = Piece<CharacterObj>("p_una");
        Assert.Equal(5, player.chessList.Count);
        Assert.Contains(una, player.chessList);
        Assert.Equal(2, una.atk);
        Assert.Equal(player.UI_Info.teamColor, una.model.GetComponent<Renderer>().material.color);
        UI_CharacterData bar = una.infoComp.ui_Data;
        Assert.Same(una, bar.chess);
        Assert.Equal("3/3", bar.hpText.text);

        // After a hit and a kick, the HP bar is hidden within three frames.
        una.HurtDirectly(1);
        BattleDirector.GetInstance().GetBoardObj().KickChess(una);
        Frames(3);
        Assert.False(bar.gameObject.activeSelf);
        Run("{'event': 'ProcessEvent_CreateCharacter', 'teamName': 'enemy', 'members': {'e_una': {'prefabName': 'Una'}}}",
            "{'event': 'ProcessEvent_CreateCharacter', 'members': {'s_una': {'prefabName': 'Una'}}}");
        // CreateCharacter for e_una gives back the kicked Una object under the new name, at full
        // hp 3, in the enemy team, with its same HP bar shown again.
        Assert.Same(una, Piece<CharacterObj>("e_una"));
        Assert.Equal(3, una.hp);
        Assert.Contains(una, enemy.chessList);
        Assert.Same(una, bar.chess);
        Assert.True(bar.gameObject.activeSelf);
        // The event with no teamName gives a different object, and that object has no HP bar.
        Assert.NotSame(una, Piece<CharacterObj>("s_una"));
        Assert.Null(Piece<CharacterObj>("s_una").infoComp.ui_Data);
    }

    [Fact]
    public void ABoxHitLosesTheAttackersAtkAndBreaksAtZero()
    {
        LevelCtrl.Load("Level_1");
        Frames(15);
        BoxObj box = Piece<BoxObj>("box1");
        CharacterObj una = Piece<CharacterObj>("p_una");
        DictSO hit = new DictSO();
        hit.Add("userArgs", una.GetArgs());
        hit.Add("action", una.actionList[0]);
        box.Hurt(hit);
        // Una's atk 2 takes the box from 3 to 1, and the box keeps its tile.
        Assert.Equal(1, box.hp);
        Assert.Same(box, Tile(3, 3).chess);

        box.Hurt(hit);
        // The second hit breaks the box: it leaves its tile, is parked at y = -5, and a break card
        // appears on the tile.
        Assert.Null(Tile(3, 3).chess);
        Assert.Equal(-5, box.transform.position.y);
        GameObject breakCard = GameObject.Find("BreakCard(Clone)");
        Assert.Equal(Tile(3, 3).transform.position, breakCard.transform.position);
        Frames(31);
        Assert.True(breakCard == null);
    }

    [Fact]
    public void ATileShowsItsLowestLayersColourAndItsOwnOnceTheLastIsRemoved()
    {
        Battle("{'event': 'ProcessEvent_BattleInitial'}", "{'event': 'ProcessEvent_CreateBoard', 'mapList': [[0, 0]]}");
        MapObj tile = Tile(0, 0);
        Material material = tile.GetComponent<Renderer>().material;
        tile.AddColorSet(Color.red, 2, "AIM");
        tile.AddColorSet(Color.blue, 1, "MOVEABLE");
        // Layer 1 shows over layer 2 even though it was added after it.
        Assert.Equal(Color.blue, material.color);
        tile.AddColorSet(Color.green, 1, "MOVEABLE");
        // A second MOVEABLE set on the same layer shows over the first.
        Assert.Equal(Color.green, material.color);
        tile.RemoveColorSetByUser("MOVEABLE");
        // Removing by user drops every MOVEABLE set, since no blue is left to show, and the red of
        // layer 2 comes back.
        Assert.Equal(Color.red, material.color);
        tile.RemoveColorSetByUser("AIM");
        Assert.Equal(Color.white, material.color);
    }
}
