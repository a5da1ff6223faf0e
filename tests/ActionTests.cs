/*
 * Every test drives pieces along paths the way the drawn-path flow would, then checks hp, tiles,
 * buffs, tile colours and printed text. Start asks the piece for the action that fits each step
 * and chains the steps through each copy's nextMap. It then hands the path to RunPathMod without
 * waiting for it to play. Run plays frames until RunPathMod is idle, plays 90 more, and fails on
 * any printed Exception. RunAgain replays one action instance from its first tile.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each action of the character prefabs, run in Level_1's battle as a drawn path runs: the path is
/// built step by step with GetAction, GetCopy and SetArgs, then RunPathMod plays it.
/// </summary>
public class ActionTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, and EngineTest's constructor has already reset
    /// the engine by the time this runs, so each test begins on a freshly loaded Level_1.
    /// </summary>
    public ActionTests()
    {
        StartLevel1();
    }

    /// <summary>
    /// Read through the director on each access so it refers to the current test's board; a static
    /// field would keep the board of whichever test set it first.
    /// </summary>
    static BoardObj Board { get { return BattleDirector.GetInstance().GetBoardObj(); } }

    /// <summary>
    /// Null when no piece has that id or when the piece is not a CharacterObj, such as a box.
    /// </summary>
    static CharacterObj Piece(string id) { return Board.GetChessByID(id) as CharacterObj; }

    static MapObj Map(int x, int y) { return MapUtil.GetMapByVec2(new Vector2(x, y)); }

    static CharacterObj Put(string id, int x, int y)
    {
        Board.MoveChessToMap(Board.GetChessByID(id), Map(x, y));
        return Board.GetChessByID(id) as CharacterObj;
    }

    /// <summary>Builds the path through the tiles x0, y0, x1, y1, ... as DrawPathMod does and starts it.</summary>
    static List<ActionData> Start(CharacterObj chess, params int[] xy)
    {
        PathData path = new PathData();
        MapObj from = chess.map;
        // The first tangent has no source tile and no action; it only marks the tile the piece
        // starts on, and RunAgain's path begins the same way.
        path.AddTangent(new TangentData(null, from, null));
        List<ActionData> actions = new List<ActionData>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            DictSO request = new DictSO { { "fromMap", from }, { "toMap", Map(xy[i], xy[i + 1]) } };
            // The copy, not the action GetAction returned, takes the arguments and goes into both
            // the path and the returned list.
            ActionData copy = chess.GetAction(request).GetCopy();
            copy.SetArgs(request);
            path.AddTangent(new TangentData(from, Map(xy[i], xy[i + 1]), copy));
            actions.Add(copy);
            // The next step starts where this action leaves the piece, which need not be the tile
            // aimed at; a punch, for one, leaves its user where it stood.
            from = copy.nextMap;
        }
        // RunPath only starts the run and Start returns at once, which lets a test change the
        // board while the path plays.
        BattleDirector.GetInstance().GetRunPathMod().RunPath(path, chess);
        return actions;
    }

    /// <summary>Runs the path to its end and on until the hits, deaths and effects it set off are over.</summary>
    List<ActionData> Run(CharacterObj chess, params int[] xy)
    {
        List<ActionData> actions = Start(chess, xy);
        // RunUntil gives up after 3000 frames, so a run that never gets back to IDLE fails here
        // instead of hanging.
        Assert.True(RunUntil(() => BattleDirector.GetInstance().GetRunPathMod().status == RunPathStatus.IDLE));
        // Ninety frames, three seconds at 30 per second, leave time for the hits, deaths and
        // effects the last step set off.
        Frames(90);
        // Errors the engine only prints, rather than throws, would otherwise pass unseen.
        Assert.DoesNotContain("Exception", Printed);
        return actions;
    }

    /// <summary>Puts the user back on the step's first tile and runs the same action instance again.</summary>
    void RunAgain(ActionData action, int x, int y)
    {
        MapObj from = action.fromMap;
        // The first run left the user somewhere else, so it goes back to the step's first tile
        // before the same step runs again.
        Board.MoveChessToMap(action.user, from);
        PathData path = new PathData();
        path.AddTangent(new TangentData(null, from, null));
        // The instance is reused as it is, with the arguments from the first run, so the test
        // shows that it can run a second time.
        path.AddTangent(new TangentData(from, Map(x, y), action));
        BattleDirector.GetInstance().GetRunPathMod().RunPath(path, action.user);
        Assert.True(RunUntil(() => BattleDirector.GetInstance().GetRunPathMod().status == RunPathStatus.IDLE));
        Frames(90);
    }

    [Fact]
    public void WalkAndJumpMoveOverAFriendAndABox()
    {
        CharacterObj archer = Piece("p_archer");
        // The archer starts on (0, 0), jumps the fighter on (1, 1) and the box on (3, 3), then
        // walks one tile; both stay where they were and the fighter is unhurt.
        List<ActionData> actions = Run(archer, 2, 2, 4, 4, 4, 3);

        Assert.IsType<ActionData_Jump>(actions[0]);
        Assert.IsType<ActionData_Jump>(actions[1]);
        Assert.IsType<ActionData_Walk>(actions[2]);
        Assert.Equal(Map(4, 3), archer.map);
        Assert.Equal(Map(4, 3).transform.position, archer.transform.position);
        Assert.Equal(archer, Map(4, 3).chess);
        Assert.Null(Map(0, 0).chess);
        Assert.Equal(5, Piece("p_fighter").hp);
        Assert.Equal(Map(3, 3), Board.GetChessByID("box1").map);
    }

    [Fact]
    public void AStepWhosePlannedActionNoLongerFitsRunsTheActionThatDoes()
    {
        CharacterObj fighter = Piece("p_fighter");
        List<ActionData> actions = Start(fighter, 1, 2, 2, 3);
        // The lancer is put on the second step's tile after that step was planned as a walk; the
        // run picks another action, which hurts the lancer and leaves the fighter on (1, 2).
        Put("e_lancer", 2, 3);
        Assert.True(RunUntil(() => BattleDirector.GetInstance().GetRunPathMod().status == RunPathStatus.IDLE));
        Frames(30);

        Assert.IsType<ActionData_Walk>(actions[1]);
        Assert.Equal(Map(1, 2), fighter.map);
        Assert.Equal(Map(2, 3), Piece("e_lancer").map);
        Assert.Equal(3, Piece("e_lancer").hp);
    }

    [Fact]
    public void PunchHitsANeighbourInPlaceThenJumpAttackHitsTheEnemyJumpedOver()
    {
        CharacterObj lancer = Put("e_lancer", 1, 2), fighter = Piece("p_fighter");
        // The fighter starts on (1, 1); the punch at the lancer on (1, 2) leaves it there, and the
        // jump attack from (1, 1) lands on (1, 3), so two hits take the lancer to 2.
        List<ActionData> actions = Run(fighter, 1, 2, 1, 3);

        Assert.IsType<ActionData_Punch>(actions[0]);
        Assert.IsType<ActionData_JumpAttack>(actions[1]);
        Assert.Equal(2, lancer.hp);
        Assert.Equal(Map(1, 2), lancer.map);
        Assert.Equal(Map(1, 3), fighter.map);
    }

    [Fact]
    public void NidalapSlashHealsItsUserOneWhenTheHitKills()
    {
        CharacterObj una = Put("p_una", 2, 3), nidalap = Piece("e_nidalap");
        // At hp 2 a heal would show; the first slash takes Una from 3 to 2 without killing her, so
        // the nidalap stays at 2.
        nidalap.hp = 2;
        Assert.IsType<ActionData_NidalapSlash>(Run(nidalap, 2, 2)[0]);
        Assert.Equal(2, una.hp);
        Assert.Equal(2, nidalap.hp);

        una.hp = 1;
        Run(nidalap, 2, 4);
        Assert.Equal(0, una.hp);
        Assert.Null(una.map);
        Assert.Equal(3, nidalap.hp);
        Assert.Equal(Map(2, 4), nidalap.map);
    }

    [Fact]
    public void UnaAttackAddsAOnePointHitPerJumpOfTheRun()
    {
        CharacterObj una = Piece("p_una"), knight = Piece("e_knight");
        List<ActionData> actions = Run(una, 5, 3, 5, 5);

        Assert.IsType<ActionData_Jump>(actions[0]);
        Assert.IsType<ActionData_UnaAttack>(actions[1]);
        // Level_1 gives Una atk 2; the run's one jump before adds one hit of 1.
        Assert.Equal(2, knight.hp);
        Assert.Equal(Map(5, 5), una.map);
    }

    [Fact]
    public void ImpactPushesTheEnemyOnOrIsCriticalWhenItCannot()
    {
        CharacterObj una = Put("p_una", 5, 3), knight = Piece("e_knight");
        Assert.IsType<ActionData_Impact>(Run(knight, 5, 2)[0]);
        // Una loses 1, from 3 to 2, and is pushed from (5, 3) to (5, 1).
        Assert.Equal(2, una.hp);
        Assert.Equal(Map(5, 1), una.map);
        Assert.Equal(Map(5, 2), knight.map);

        // Off the board past the landing tile: no push, and the hit is doubled.
        CharacterObj fighter = Put("p_fighter", 4, 1);
        // The fighter loses 2, from 5 to 3, which is twice the 1 Una lost above.
        Run(knight, 3, 0);
        Assert.Equal(3, fighter.hp);
        Assert.Equal(Map(4, 1), fighter.map);
        Assert.Equal(Map(3, 0), knight.map);
    }

    [Fact]
    public void ArcherShootHitsTheEnemyJumpedOverAndEachOnTheLineBeyond()
    {
        CharacterObj lancer = Put("e_lancer", 0, 1), knight = Put("e_knight", 0, 3), gunner = Put("e_gunner", 0, 4);
        // The archer on (0, 0) jumps the lancer on (0, 1) to reach (0, 2), and the knight and the
        // gunner further along the same line are hit as well.
        ActionData shot = Run(Piece("p_archer"), 0, 2)[0];
        Assert.IsType<ActionData_ArcherShoot>(shot);

        Assert.Equal(3, lancer.hp);
        Assert.Equal(4, knight.hp);
        Assert.Equal(2, gunner.hp);
        Assert.Equal(Map(0, 2), Piece("p_archer").map);

        RunAgain(shot, 0, 2);
        Assert.Equal(3, knight.hp);
        Assert.Equal(1, gunner.hp);
    }

    [Fact]
    public void AroundAttackHitsEachEnemyAroundTheLandingCriticalWithMoreThanOne()
    {
        Put("box1", 4, 3);
        CharacterObj knight = Piece("e_knight"), una = Piece("p_una"), priest = Piece("p_priest");
        // Two enemies stand around the landing tile, so the hit is critical: Una drops from 3 to
        // 1, while the fighter further off keeps 5.
        Assert.IsType<ActionData_AroundAttack>(Run(knight, 3, 2)[0]);

        Assert.Equal(1, una.hp);
        Assert.Equal(2, priest.hp);
        Assert.Equal(5, Piece("p_fighter").hp);
        Assert.Equal(Map(3, 2), knight.map);

        // One enemy around the landing: a plain hit.
        CharacterObj fighter = Put("p_fighter", 5, 5);
        ActionData attack = Run(knight, 5, 4)[0];
        Assert.IsType<ActionData_AroundAttack>(attack);
        Assert.Equal(4, fighter.hp);

        RunAgain(attack, 5, 4);
        Assert.Equal(3, fighter.hp);
    }

    [Fact]
    public void LancerDashGoesDashDistanceTilesAndHitsEveryPieceOnTheWay()
    {
        CharacterObj fighter = Put("p_fighter", 1, 4), nidalap = Put("e_nidalap", 1, 3), lancer = Piece("e_lancer");
        // The dash is aimed at the fighter's tile (1, 4), but the lancer stops on (1, 2); the
        // nidalap on (1, 3) and the fighter are each hit, and the fighter keeps its tile.
        ActionData dash = Run(lancer, 1, 4)[0];
        Assert.IsType<ActionData_LancerDash>(dash);

        Assert.Equal(Map(1, 2), lancer.map);
        Assert.Equal(4, fighter.hp);
        Assert.Equal(3, nidalap.hp);
        Assert.Equal(Map(1, 4), fighter.map);

        RunAgain(dash, 1, 4);
        Assert.Equal(3, fighter.hp);
        Assert.Equal(2, nidalap.hp);
    }

    static Color TileColor(int x, int y) { return Map(x, y).GetComponent<Renderer>().material.color; }

    [Fact]
    public void GunnerShotAimsFirstThenShootsTheAimedTile()
    {
        CharacterObj gunner = Piece("e_gunner"), una = Piece("p_una");
        // Read before aiming, so the last check shows that the aim tint was taken off again, not
        // merely that some colour is set.
        Color plain = TileColor(2, 1);
        Assert.IsType<ActionData_GunnerShot>(Run(gunner, 4, 3)[0]);
        // The first run only aims: the aimed tile is kept in otherArgs, a tint marks (2, 1), Una
        // is unhurt and the gunner stays on (4, 5).
        Assert.Equal(Map(3, 1), gunner.otherArgs["aimed"]);
        Assert.Equal(new Color(0.6f, 0.1f, 0.1f), TileColor(2, 1));
        Assert.Equal(3, una.hp);
        Assert.Equal(Map(4, 5), gunner.map);

        Run(gunner, 4, 3);
        Assert.Equal(2, una.hp);
        Assert.False(gunner.otherArgs.ContainsKey("aimed"));
        Assert.Equal(plain, TileColor(2, 1));
        Assert.Equal(Map(4, 5), gunner.map);
    }

    [Fact]
    public void BeingHurtOrMovingCancelsTheAim()
    {
        CharacterObj gunner = Piece("e_gunner"), fighter = Put("p_fighter", 3, 5);
        Run(gunner, 4, 3);
        // The fighter's step onto the gunner's tile hurts the gunner, and that alone drops the
        // aim.
        Run(fighter, 4, 5);
        Assert.Equal(2, gunner.hp);
        Assert.False(gunner.otherArgs.ContainsKey("aimed"));

        Color plain = TileColor(2, 1);
        Run(gunner, 4, 3);
        Assert.True(gunner.otherArgs.ContainsKey("aimed"));
        Assert.IsType<ActionData_Walk>(Run(gunner, 4, 4)[0]);
        Assert.False(gunner.otherArgs.ContainsKey("aimed"));
        Assert.Equal(plain, TileColor(2, 1));
        Assert.Equal(3, Piece("p_una").hp);
    }

    [Fact]
    public void NiroHealHealsTheFriendJumpedOverToFullAtOneHpOrLess()
    {
        CharacterObj fighter = Put("p_fighter", 2, 1), niro = Piece("p_niro");
        fighter.hp = 3;
        ActionData heal = Run(niro, 2, 2)[0];
        Assert.IsType<ActionData_NiroHeal>(heal);
        Assert.Equal(4, fighter.hp);
        Assert.Equal(Map(2, 2), niro.map);

        // At 1 hp the heal fills the fighter to full, which is 5.
        fighter.hp = 1;
        Run(niro, 2, 0);
        Assert.Equal(5, fighter.hp);

        fighter.hp = 3;
        RunAgain(heal, 2, 2);
        Assert.Equal(4, fighter.hp);
    }

    [Fact]
    public void PriestsShieldStopsTheNextHitThenGoes()
    {
        CharacterObj una = Put("p_una", 4, 1), nidalap = Put("e_nidalap", 3, 0);
        Assert.IsType<ActionData_AddBuff>(Run(Piece("p_priest"), 4, 0)[0]);
        Assert.IsType<BuffData_Sheild>(Assert.Single(una.buffList));

        // The nidalap's hit is stopped, so Una keeps 3, and the shield is used up.
        Run(nidalap, 5, 2);
        Assert.Equal(3, una.hp);
        Assert.Empty(una.buffList);

        Run(nidalap, 3, 0);
        Assert.Equal(2, una.hp);
    }

    [Fact]
    public void NirosWeakenScalesTheEnemysAtkInGetArgs()
    {
        CharacterObj lancer = Put("e_lancer", 2, 1);
        ActionData weaken = Run(Piece("p_niro"), 2, 2)[0];
        Assert.Equal("Weaken(Clone)", weaken.name);
        Assert.IsType<BuffData_RateAttribute>(Assert.Single(lancer.buffList));
        // The rate buff shows in GetArgs as atk 0.5, while the atk field keeps the lancer's 1.
        Assert.Equal(0.5f, lancer.GetArgs()["atk"]);
        Assert.Equal(1, lancer.atk);
        Assert.Equal(4, lancer.hp);

        // Its dash now does half damage.
        Run(lancer, 3, 1);
        // Una goes from 3 to 2.5 by the halved atk, so hp holds fractions.
        Assert.Equal(2.5f, Piece("p_una").hp);
    }

    [Fact]
    public void AKilledPiecePlaysHurtAndDeadBreaksAndGoesBackToThePool()
    {
        CharacterObj nidalap = Put("e_nidalap", 4, 1);
        nidalap.hp = 2;
        // Una's hit kills the nidalap, which was set to 2 hp; Start does not wait, so each stage
        // of the death can be checked as it comes.
        Start(Piece("p_una"), 5, 1);

        Assert.True(RunUntil(() => nidalap.hp < 2));
        Assert.True(nidalap.animComp.actorAnimator.GetCurrentAnimatorStateInfo(0).IsName("HURT"));
        Assert.Contains("-2", Printed);
        Assert.Null(nidalap.map);
        Assert.True(RunUntil(() => nidalap.animComp.actorAnimator.GetCurrentAnimatorStateInfo(0).IsName("DEAD")));
        Assert.True(RunUntil(() => GameObject.Find("BreakCard(Clone)") != null));
        Assert.True(RunUntil(() => nidalap.id == "(unUse)"));

        Assert.Equal(ChessStatus.DEACTIVE, nidalap.status);
        Assert.Null(Board.GetChessByID("e_nidalap"));
        Assert.Same(nidalap, CharacterManager.GetInstance().ReUse("e_nidalap2", "Nidalap", null));

        // Killed while standing idle, and with no Animator on the actor: the same way to the pool.
        CharacterObj knight = Piece("e_knight"), gunner = Piece("e_gunner");
        // Destroy takes effect at the end of the frame, so one frame is played before the hits.
        Object.Destroy(gunner.animComp.actorAnimator);
        Frames(1);
        knight.HurtDirectly(10);
        gunner.HurtDirectly(10);
        Assert.True(RunUntil(() => knight.id == "(unUse)" && gunner.id == "(unUse)"));
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void EachMoveOfARunAddsToTheComboAndTheThirdArrowIsCritical()
    {
        Put("p_priest", 0, 5);
        CharacterObj lancer = Put("e_lancer", 4, 3), archer = Piece("p_archer");
        List<ActionData> actions = Run(archer, 2, 2, 4, 4, 4, 2);

        Assert.IsType<ActionData_ArcherShoot>(actions[2]);
        Assert.Contains("1 Combo", Printed);
        Assert.Contains("2 Combo", Printed);
        Assert.Contains("3 Combo", Printed);
        // The third arrow is critical: the lancer drops by 2, from 4 to 2.
        Assert.Equal(2, lancer.hp);
        Assert.False(archer.otherArgs.ContainsKey("jumpCount"));
    }
}
