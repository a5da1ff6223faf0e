/*
 * Plays Level_1 through mouse input and checks the turn cycle: which team holds the turn, in which
 * BattleStatus, and how pausing, endings and emptied teams change it. Level1Test supplies lookups
 * for the director, battle, tiles and pieces, plus Draw and Move, which point the mouse at tiles
 * and hold or release the button one frame at a time. TurnTests starts the level, makes moves or
 * fires process events, then waits with RunUntil for the expected state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Level_1 played through the stand-in's input, as a player would: helpers shared by the turn and
/// input tests.
/// </summary>
public abstract class Level1Test : EngineTest
{
    /// <summary>
    /// Reads the static instance field rather than GetInstance, so it can be null between levels;
    /// IsTurn guards for that.
    /// </summary>
    protected static BattleDirector Director { get { return BattleDirector.instance; } }
    protected static BattleCtrl Battle { get { return Director.GetBattleCtrl(); } }

    /// <summary>
    /// True only when a director and battle exist, the battle is in the given status and the turn
    /// team's id matches.
    /// </summary>
    protected static bool IsTurn(string team, BattleStatus status)
    {
        return Director != null && Battle != null && Battle.status == status && Battle.turnTeam != null
            && Battle.turnTeam.id == team;
    }

    protected static MapObj Map(int x, int y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }

    protected static CharacterObj Chess(string id) { return (CharacterObj)Director.GetBoardObj().GetChessByID(id); }

    protected static Color Tint(MapObj map) { return map.GetComponent<Renderer>().material.color; }

    /// <summary>
    /// Puts the mouse over the tile by projecting its world position through the main camera.
    /// </summary>
    protected static void Point(MapObj map) { Input.mousePosition = Camera.main.WorldToScreenPoint(map.transform.position); }

    /// <summary>Presses on the first tile, moves over the next ones a frame apart; release when asked.</summary>
    protected static void Draw(bool release, params MapObj[] maps)
    {
        // Each tile gets one frame with the button held, so the first tile is a press and the rest
        // are drags.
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
        // Waits until the draw-path mode is back at NOTHING, that is, until the drawn path has
        // been run.
        Assert.True(RunUntil(() => Director.GetDrawPathMod().status == DrawPathStatus.NOTHING));
    }
}

public class TurnTests : Level1Test
{
    static void Event(string json) { ProcessFactory.CreateEventByJson(json).Begin(); }

    [Fact]
    public void TurnCycle_PlayerThenEnemyThenPlayer()
    {
        StartLevel1();
        Assert.Contains("Player Turn", Printed);
        // Level_1 gives the player five pieces: after four moves it is still PLAY, and the fifth
        // hands the turn to the enemy in TURNING.
        Move(Map(1, 1), Map(1, 2));
        Move(Map(0, 0), Map(0, 1));
        Move(Map(2, 0), Map(2, 1));
        Move(Map(3, 1), Map(3, 2));
        Assert.True(IsTurn("player", BattleStatus.PLAY));
        Move(Map(4, 2), Map(4, 3));
        Assert.True(IsTurn("enemy", BattleStatus.TURNING));
        // The enemy's director plays its pieces and ends its turn.
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.PLAY), 9000));
    }

    [Fact]
    public void TeamWithNoPieceOnBoard_IsPassedOver_AndMovesAreFreshNextTurn()
    {
        StartLevel1();
        // Picking up every piece but p_fighter leaves the enemy with none, so one move ends the
        // player turn and the turn comes straight back.
        foreach (string id in new[] { "p_archer", "p_niro", "p_una", "p_priest", "e_gunner", "e_lancer", "e_nidalap", "e_knight" })
            Director.GetBoardObj().PickUpChess(Chess(id));
        Move(Map(1, 1), Map(1, 2));
        // The turn ended at once, the enemy is passed over and the moved tint is gone.
        Assert.True(IsTurn("player", BattleStatus.TURNING));
        // The moved tile's tint going back to white shows moves are fresh for the next turn, and
        // moving the same piece again proves it.
        Assert.Equal(Color.white, Tint(Map(1, 2)));
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.PLAY)));
        Move(Map(1, 2), Map(1, 3));
        Assert.Same(Map(1, 3), Chess("p_fighter").map);
    }

    [Fact]
    public void BattlePause_HoldsTheTurnFlow_UntilBattleResume()
    {
        // Loaded directly rather than through StartLevel1, so the opening's pause can be observed.
        LevelCtrl.Load("Level_1");
        // Level_1's setup pauses the battle and its opening resumes it.
        Assert.True(RunUntil(() => Director != null && Battle != null && Battle.status == BattleStatus.PAUSE));
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.TURNING)));
        // A pause fired during TURNING holds for 90 frames, and resume goes straight on to PLAY.
        Event("{\"event\":\"ProcessEvent_BattlePause\"}");
        Frames(90);
        Assert.Equal(BattleStatus.PAUSE, Battle.status);
        Event("{\"event\":\"ProcessEvent_BattleResume\"}");
        Assert.True(IsTurn("player", BattleStatus.PLAY));
    }

    [Fact]
    public void Ending_FinishesTheBattle_BeginsItsNode_AndNoTurnStartsAgain()
    {
        LevelCtrl.Load("Level_1");
        Assert.True(RunUntil(() => IsTurn("player", BattleStatus.TURNING)));
        // Ten damage to each of the four enemies ends the battle; 90 more frames show no new turn
        // starting, and the ending printed Win.
        foreach (string id in new[] { "e_gunner", "e_lancer", "e_nidalap", "e_knight" })
            Chess(id).HurtDirectly(10);
        Assert.True(RunUntil(() => Battle.status == BattleStatus.FINISH));
        Frames(90);
        Assert.Equal(BattleStatus.FINISH, Battle.status);
        Assert.Contains("Win", Printed);
    }

    [Fact]
    public void APieceDeadInOneTeam_ReusedForTheOther_CountsForTheNewTeamOnly()
    {
        StartLevel1();
        CharacterObj knight = Chess("e_knight");
        // What the board does with a piece whose death has played.
        Director.GetBoardObj().KickChess(knight);
        Assert.True(RunUntil(() => knight.id == "(unUse)", 10));
        Event("{\"event\":\"ProcessEvent_CreateCharacter\",\"teamName\":\"player\",\"members\":{\"p_knight\":{\"prefabName\":\"Knight\"}}}");
        Assert.Equal("p_knight", knight.id);
        Assert.DoesNotContain(knight, Director.GetTeamManager()["enemy"].chessList);
        // With the reused knight gone from the enemy list, killing the other three enemies is
        // enough for Win.
        foreach (string id in new[] { "e_gunner", "e_lancer", "e_nidalap" })
            Chess(id).HurtDirectly(10);
        Assert.True(RunUntil(() => Battle.status == BattleStatus.FINISH, 90));
        Assert.Contains("Win", Printed);
    }

    [Fact]
    public void EndingAddedAfterTheStart_ListensAtOnce()
    {
        StartLevel1();
        // The ending's condition, player alive count > 0, is already true when it is added, so the
        // battle finishes within 10 frames and its node logs.
        Event("{\"event\":\"ProcessEvent_BattleAddEnding\",\"endingName\":\"late\","
            + "\"endingCondition\":{\"condition\":\"ProcessCondition_TeamAliveCount\",\"teamName\":\"player\",\"comparer\":\">\",\"count\":0},"
            + "\"endingNode\":{\"node\":\"ProcessNode_General\",\"eventList\":[{\"event\":\"ProcessEvent_DebugLog\",\"msg\":\"late ending\"}],\"conditionList\":[]}}");
        Assert.True(RunUntil(() => Battle.status == BattleStatus.FINISH, 10));
        Assert.True(RunUntil(() => Printed.Contains("late ending"), 10));
    }
}
