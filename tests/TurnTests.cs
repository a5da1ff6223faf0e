using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level_1 played through the stand-in's input, as a player would: helpers shared by the turn and
/// input tests.
/// </summary>
public abstract class Level1Test : EngineTest
{
    protected static BattleDirector Director { get { return BattleDirector.instance; } }
    protected static BattleCtrl Battle { get { return Director.GetBattleCtrl(); } }

    protected static bool IsTurn(string team, BattleStatus status)
    {
        return Director != null && Battle != null && Battle.status == status && Battle.turnTeam != null
            && Battle.turnTeam.id == team;
    }

    protected static void LoadToPlayerTurn()
    {
        LevelCtrl.Load("Level_1");
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.PLAY)));
    }

    protected static MapObj Map(int x, int y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }

    protected static CharacterObj Chess(string id) { return (CharacterObj)Director.GetBoardObj().GetChessByID(id); }

    protected static Color Tint(MapObj map) { return map.GetComponent<Renderer>().material.color; }

    protected static void Point(MapObj map) { Input.mousePosition = Camera.main.WorldToScreenPoint(map.transform.position); }

    /// <summary>Presses on the first tile, moves over the next ones a frame apart; release when asked.</summary>
    protected static void Draw(bool release, params MapObj[] maps)
    {
        foreach (MapObj map in maps)
        {
            Point(map);
            Input.SetMouseButton(0, true);
            Frames(1);
        }
        if (release)
        {
            Input.SetMouseButton(0, false);
            Frames(1);
        }
    }

    /// <summary>Draws a path, releases and plays until its run is over.</summary>
    protected static void Move(params MapObj[] maps)
    {
        Draw(true, maps);
        Assert.True(RunUntil(() => Director.GetDrawPathMod().status == DrawPathStatus.NOTHING));
    }
}

public class TurnTests : Level1Test
{
    [Fact]
    public void TurnCycle_PlayerThenEnemyThenPlayer()
    {
        LoadToPlayerTurn();
        Assert.Contains("Player Turn", Printed);
        Move(Map(1, 1), Map(1, 2));
        Move(Map(0, 0), Map(0, 1));
        Move(Map(2, 0), Map(2, 1));
        Move(Map(3, 1), Map(3, 2));
        Assert.True(IsTurn("player", BattleStatus.PLAY));
        Move(Map(4, 2), Map(4, 3));
        Assert.True(IsTurn("enemy", BattleStatus.TURNING));
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.PLAY), 9000));
    }
}
