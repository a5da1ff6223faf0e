/*
 * Drives the process scripting layer through JSON. ProcessManager and ProcessFactory build nodes,
 * waterfalls, conditions and events from JSON strings, and the tests then step frames and check
 * the printed log, node status and scene objects. Several tests first start Level_1 and check the
 * board, camera, reload and a played turn that it yields. The book tests build an AnimatorSet by
 * hand and check its page bounds and which level it loads.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    /// <summary>
    /// Builds a DebugLog event JSON by plain concatenation, so msg must hold no quotes or
    /// backslashes or the JSON breaks.
    /// </summary>
    static string Log(string msg) { return "{\"event\": \"ProcessEvent_DebugLog\", \"msg\": \"" + msg + "\"}"; }

    /// <summary>
    /// Builds a General node JSON with isCloseOnComplete set; events and conditions must be
    /// already-joined JSON objects, and an empty conditions string gives an empty conditionList.
    /// </summary>
    static string General(string id, string events, string conditions)
    {
        return "{\"node\": \"ProcessNode_General\", \"id\": \"" + id + "\", \"isCloseOnComplete\": \"true\", \"eventList\": [" + events + "], \"conditionList\": [" + conditions + "]}";
    }

    [Fact]
    public void AutoStartRunsAWaterfallOfGeneralNodesInTurn()
    {
        // ReadJson alone prints nothing, as the next assert shows; the second node has no
        // condition, so only the first node's 0.5 s wait stands between the two logs.
        ProcessManager.GetInstance().ReadJson("[{\"node\": \"ProcessNode_AutoStart\", \"nextNodeList\": [{\"node\": \"ProcessNode_Waterfall\", \"nodeList\": ["
            + General("first", Log("one"), "{\"condition\": \"ProcessCondition_WaitTime\", \"time\": 0.5}") + ","
            + General("second", Log("two"), "") + "]}]}]");
        Assert.DoesNotContain("one", Printed);

        // One frame starts the chain: the first node runs its log event and stays ACTIVE while its
        // wait runs.
        Frames(1);
        Assert.Contains("one", Printed);
        Assert.Equal(ProcessStatus.ACTIVE, ProcessManager.GetInstance().GetByID("first").status);
        // After 11 frames the wait has not ended; after 21 it has, so "two" appears and the first
        // node, closed on complete, reads INACTIVE.
        Frames(10);
        Assert.DoesNotContain("two", Printed);

        Frames(10);
        Assert.Contains("two", Printed);
        Assert.Equal(ProcessStatus.INACTIVE, ProcessManager.GetInstance().GetByID("first").status);
    }

    [Fact]
    public void WaterfallInsertRemoveAndAddRelinkTheChain()
    {
        ProcessManager manager = ProcessManager.GetInstance();
        // The cast holds only because the JSON names ProcessNode_Waterfall. Edits traced:
        // inserting b at index 1 gives a,b,c; removing c gives a,b; adding d gives a,b,d.
        var flow = (ProcessNode_Waterfall)manager.CreateNodeByJson("{\"node\": \"ProcessNode_Waterfall\", \"nodeList\": ["
            + General("a", Log("step-a"), "") + "," + General("c", Log("step-c"), "") + "]}");
        flow.Insert(1, manager.CreateNodeByJson(General("b", Log("step-b"), "")));
        flow.Remove(manager.GetByID("c"));
        flow.Add(manager.CreateNodeByJson(General("d", Log("step-d"), "")));

        // Started by hand with no AutoStart; the log order proves the chain was relinked around
        // the edits and that c never ran.
        flow.Begin();
        Frames(5);
        Assert.DoesNotContain("step-c", Printed);
        Assert.True(Printed.IndexOf("step-a") < Printed.IndexOf("step-b") && Printed.IndexOf("step-b") < Printed.IndexOf("step-d"));
    }

    [Fact]
    public void ConditionsCompleteByTheirRules()
    {
        // Conditions built alone do nothing until Begin: 30 frames pass with neither complete.
        ProcessCondition wait = ProcessFactory.CreateConditionByJson("{\"condition\": \"ProcessCondition_WaitTime\", \"time\": 0.5}");
        ProcessCondition template = ProcessFactory.CreateConditionByJson("{\"condition\": \"ProcessCondition_Template\"}");
        Frames(30);
        Assert.False(wait.isComplete || template.isComplete);

        wait.Begin();
        template.Begin();
        // Template completes on its first frame; WaitTime's 0.5 s is not done after 1 frame but is
        // after 16.
        Frames(1);
        Assert.True(template.isComplete);
        Assert.False(wait.isComplete);
        Frames(15);
        Assert.True(wait.isComplete);
    }

    [Fact]
    public void TeamAliveCountComparesTheTeamsPiecesOnTheBoard()
    {
        StartLevel1();
        // Each call makes a fresh condition comparing the enemy team's alive count with count
        // through the comparer, then reads it after one frame.
        Func<string, int, bool> check = (comparer, count) => {
            ProcessCondition condition = ProcessFactory.CreateConditionByJson("{\"condition\": \"ProcessCondition_TeamAliveCount\", \"teamName\": \"enemy\", \"comparer\": \"" + comparer + "\", \"count\": " + count + "}");
            condition.Begin();
            Frames(1);
            return condition.isComplete;
        };
        // Level_1 has 4 enemies: ==4, <=4, >3 and !=0 hold, while <4 and >=5 fail and the unknown
        // comparer "?" counts as not met.
        Assert.True(check("==", 4) && check("<=", 4) && check(">", 3) && check("!=", 0));
        Assert.False(check("<", 4) || check(">=", 5) || check("?", 4));

        // Setting one enemy's hp to 0 drops the count to 3, so hp 0 is what takes a piece out of
        // the alive count.
        BattleDirector.GetInstance().GetTeamManager()["enemy"].chessList[0].hp = 0;
        Assert.True(check("==", 3));
    }

    [Fact]
    public void LevelCtrlLoadBuildsLevel1()
    {
        StartLevel1();
        // Level_1's board has 36 tiles, and p_fighter starts on the tile named "1,1".
        Assert.Equal(36, BattleDirector.GetInstance().GetBoardObj().mapList.Count);
        Assert.Equal("1,1", GameObject.Find("p_fighter").GetComponent<CharacterObj>().map.name);
        Assert.Contains("Level_1: the battle is set", Printed);
        Assert.Contains("Here they come!", Printed);
        Assert.Contains("Player Turn", Printed);
    }

    [Fact]
    public void CameraMoveGlidesTheCameraToItsPlace()
    {
        StartLevel1();
        Transform rig = GameObject.Find("Camera").transform;
        // Level_1 leaves the camera near (2.2, 0, 3.8); CameraMove then brings it within 0.1 of
        // (0, 0, 1) after 300 frames.
        Assert.True(Vector3.Distance(rig.position, new Vector3(2.2f, 0, 3.8f)) < 0.5f);

        ProcessFactory.CreateEventByJson("{\"event\": \"ProcessEvent_CameraMove\", \"moveToPos\": [0, 0, 1]}").Begin();
        Frames(300);
        Assert.True(Vector3.Distance(rig.position, new Vector3(0, 0, 1)) < 0.1f);
    }

    [Fact]
    public void LoadLevelBuildsTheLevelAgain()
    {
        StartLevel1();
        BattleDirector before = BattleDirector.GetInstance();
        // The fighter is moved off its start so the reload's effect shows: the rebuilt level puts
        // it back on 1,1.
        before.GetBoardObj().MoveChessTo(GameObject.Find("p_fighter").GetComponent<CharacterObj>(), new Vector2(2, 2));

        ProcessFactory.CreateEventByJson("{\"event\": \"ProcessEvent_LoadLevel\"}").Begin();
        // The old director is destroyed within two frames, which Unity's == null reports, while
        // the new level may take more frames to place its pieces, hence RunUntil.
        Frames(2);
        Assert.True(before == null);
        Assert.True(RunUntil(() => GameObject.Find("p_fighter") != null && GameObject.Find("p_fighter").GetComponent<CharacterObj>().map != null));
        Assert.Equal("1,1", GameObject.Find("p_fighter").GetComponent<CharacterObj>().map.name);
    }

    [Fact]
    public void SendMessageRunsTheNamedMethod_AndPagesStayWithin0To2()
    {
        // The AnimatorSet sits on the object named Book; its companion starts with isShow true so
        // the test can see paging clear it.
        GameObject companion = new GameObject("Companion");
        companion.AddComponent<Animator>().SetBool("isShow", true);
        GameObject book = new GameObject("Book");
        Animator anim = book.AddComponent<Animator>();
        book.AddComponent<AnimatorSet>().anotherOne = companion;
        Frames(1);

        var send = new GameObject("send").AddComponent<ProcessEvent_SendMessage>();
        send.targetName = "Book";
        send.message = "pagePlus";
        // Three pagePlus calls stop at 2 and three pageReduce calls stop at 0, so page stays
        // within 0..2.
        for (int i = 0; i < 3; i++) send.Begin();
        Assert.Equal(2, anim.GetInteger("page"));

        send.message = "pageReduce";
        for (int i = 0; i < 3; i++) send.Begin();
        Assert.Equal(0, anim.GetInteger("page"));
        // The paging also cleared isShow on the companion's Animator.
        Assert.False(companion.GetComponent<Animator>().GetBool("isShow"));
    }

    [Fact]
    public void CallLoadLoadsTheLevelOfTheCompanionsPage()
    {
        GameObject companion = new GameObject("Companion");
        companion.AddComponent<Animator>().SetInteger("page", 1);
        AnimatorSet set = new GameObject("Book").AddComponent<AnimatorSet>();
        set.anotherOne = companion;
        // With the companion on page 1 the loaded level is Level_1, the third entry, so the entry
        // read sits one past the page.
        set.level = new[] { "", "Level_0", "Level_1" };

        set.callLoad();
        Frames(2);
        // Loading destroys the Book and builds Level_1, whose tile 5,5 then exists.
        Assert.Null(GameObject.Find("Book"));
        Assert.Equal("Level_1", LevelCtrl.GetInstance().levelName);
        Assert.NotNull(GameObject.Find("5,5"));
    }

    [Fact]
    public void ThePlayerStartsTheGameAndPlaysATurn()
    {
        // Play.Main takes a level name, then moves as from>to tile pairs; five player moves end
        // the turn, the enemy plays, and a second Player Turn follows.
        Play.Main(new[] { "Level_1", "1,1>2,2", "0,0>0,1", "2,0>2,1", "3,1>3,2", "4,2>4,3" });
        Assert.Contains("Enemy Turn", Printed);
        Assert.True(Printed.IndexOf("Player Turn") < Printed.LastIndexOf("Player Turn"));
        Assert.Contains("p_fighter player hp", Printed);
        Assert.Contains("tile 2,2", Printed);
        Assert.DoesNotContain("Exception", Printed);
    }
}
