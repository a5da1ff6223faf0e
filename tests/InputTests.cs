/*
 * Drives Level_1 through mouse, key and touch input, then checks the path drawing, the path run,
 * the camera and the order in which input listeners get an event. Most tests press and drag over
 * tiles with the Draw, Move and Point helpers, then wait on DrawPathMod's status. The camera tests
 * hold the right button through RightDrag or set two touches. The mods are read through Director
 * on each access, so they belong to the level the current test loaded.
 */
using UnityEngine;
using Xunit;

public class InputTests : Level1Test
{
    static DrawPathMod DrawPath { get { return Director.GetDrawPathMod(); } }
    static CameraObj CameraObj { get { return Director.GetCameraMod().cameraObj; } }
    static int PathCount { get { return Director.GetRunPathMod().currentPath.GetCount(); } }

    [Fact]
    public void DrawnPath_IsRun_WithTintsWhileDrawing()
    {
        StartLevel1();
        DrawPath_HelpComp help = DrawPath.GetComponent<DrawPath_HelpComp>();
        CharacterObj fighter = Chess("p_fighter");
        // The press is left held: the drawing's tints still show, and Draw(true, ...) below
        // carries the same path on and ends it.
        Draw(false, Map(1, 1), Map(1, 2));
        Assert.Equal(help.cancelColor, Tint(Map(1, 1)));
        Assert.Equal(help.finishColor, Tint(Map(1, 2)));
        Assert.Equal(help.moveableColor, Tint(Map(1, 3)));
        // Releasing on (1, 3) hands the path to the run: the tints go and the camera follows the
        // fighter's model.
        Draw(true, Map(1, 3));
        Assert.Equal(DrawPathStatus.ACTING, DrawPath.status);
        Assert.Equal(Color.white, Tint(Map(1, 1)));
        Assert.Equal(Color.white, Tint(Map(1, 2)));
        Assert.Same(fighter.model, CameraObj.followTarget);
        Assert.True(RunUntil(() => DrawPath.status == DrawPathStatus.NOTHING));
        Assert.Same(Map(1, 3), fighter.map);
        // The piece that has moved keeps the alreadyMove tint on its new tile.
        Assert.Equal(help.alreadyMoveColor, Tint(Map(1, 3)));
    }

    [Fact]
    public void PriestsShield_GoesOnAFriendItJumps_AndNotOnAnEnemy()
    {
        StartLevel1();
        CharacterObj nidalap = Chess("e_nidalap"), una = Chess("p_una");
        Director.GetBoardObj().MoveChessToMap(nidalap, Map(4, 3));
        Director.GetBoardObj().MoveChessToMap(una, Map(3, 2));
        // Over the enemy no action fits, so the path goes on from the priest's tile, over Una.
        Move(Map(4, 2), Map(4, 4), Map(2, 2));
        Assert.Same(Map(2, 2), Chess("p_priest").map);
        Assert.Empty(nidalap.buffList);
        Assert.IsType<BuffData_Sheild>(Assert.Single(una.buffList));
    }

    [Fact]
    public void DragBack_RollsThePathBack_AndATileWithNoActionAddsNothing()
    {
        StartLevel1();
        Draw(true, Map(0, 0), Map(0, 1), Map(0, 2), Map(0, 1));
        // Dragging back onto (0, 1) rolls off the step to (0, 2), and the archer ends on (0, 1).
        Assert.Equal(2, PathCount);
        Assert.True(RunUntil(() => DrawPath.status == DrawPathStatus.NOTHING));
        Draw(true, Map(1, 1), Map(1, 2), Map(5, 0));
        // (5, 0) fits no action, so it adds nothing and the count stays at 2.
        Assert.Equal(2, PathCount);
        Assert.True(RunUntil(() => DrawPath.status == DrawPathStatus.NOTHING));
        Assert.Same(Map(0, 1), Chess("p_archer").map);
        Assert.Same(Map(1, 2), Chess("p_fighter").map);
    }

    [Fact]
    public void PressOnAnEnemyOrAMovedPiece_DrawsNothing_AndAPathWithNoStepIsDropped()
    {
        StartLevel1();
        // The gunner on (4, 5) is an enemy, so pressing it tints nothing.
        Draw(true, Map(4, 5));
        Assert.Equal(Color.white, Tint(Map(4, 5)));
        // A press and release on the fighter's own tile makes a path with no step, which is
        // dropped: nothing draws and nothing runs.
        Draw(true, Map(1, 1));
        Assert.Equal(DrawPathStatus.NOTHING, DrawPath.status);
        Assert.Equal(RunPathStatus.IDLE, Director.GetRunPathMod().status);
        Move(Map(1, 1), Map(1, 2));
        // The fighter has already moved this turn, so pressing it starts no drawing.
        Draw(false, Map(1, 2));
        Assert.Equal(DrawPathStatus.NOTHING, DrawPath.status);
    }

    [Fact]
    public void DKey_PausesAndResumesARun()
    {
        StartLevel1();
        Draw(true, Map(1, 1), Map(1, 2), Map(1, 3));
        Input.PressKey(KeyCode.D);
        Frames(120);
        // After 120 paused frames, the fighter is still on the middle tile (1, 2).
        Assert.Same(Map(1, 2), Chess("p_fighter").map);
        Input.PressKey(KeyCode.D);
        Assert.True(RunUntil(() => DrawPath.status == DrawPathStatus.NOTHING));
        Assert.Same(Map(1, 3), Chess("p_fighter").map);
    }

    [Fact]
    public void Input_GoesToHigherPriorityFirst_UntilOneKeepsIt()
    {
        StartLevel1();
        // Priority -1 puts this listener after the path drawing and the camera.
        new GameObject("Low").AddComponent<Scene_InputCtrlTest_Listener>().priority = -1;
        Frames(1);
        // A press on an empty tile goes past the path drawing and the camera; the camera keeps the release.
        Draw(true, Map(2, 2));
        Assert.Contains("Low : [type, down]", Printed);
        Assert.Contains("Low : [inputCount, 1]", Printed);
        Assert.DoesNotContain("Low : [type, up]", Printed);

        new GameObject("High").AddComponent<Scene_InputCtrlTest_Listener>().priority = 3;
        Frames(1);
        Draw(true, Map(1, 1), Map(1, 2));
        Assert.Contains("High : [type, down]", Printed);
        Assert.Contains("High : [type, drag]", Printed);
        Assert.Contains("High : [type, up]", Printed);
        Assert.Equal(DrawPathStatus.NOTHING, DrawPath.status);
        Assert.Same(Map(1, 1), Chess("p_fighter").map);
        // Splitting on the prefix gives one more part than it has occurrences, so Low saw only the
        // press from the first draw and nothing from the second.
        Assert.Equal(1, Printed.Split("Low : [type, ").Length - 1);
    }

    /// <summary>Holds the right button and moves the mouse by step each frame.</summary>
    static void RightDrag(Vector3 step, int frames)
    {
        // Button 1 is the right button; it stays held after the loop until the caller releases it.
        Input.SetMouseButton(1, true);
        for (int i = 0; i < frames; i++)
        {
            Input.mousePosition += step;
            Frames(1);
        }
    }

    [Fact]
    public void RightDrag_MovesTheCamera_ThenItGlidesOnAndStops()
    {
        StartLevel1();
        CameraMod cameraMod = Director.GetCameraMod();
        float x = CameraObj.transform.position.x;
        Point(Map(1, 1));
        // Point puts the mouse over the fighter, so the right drag starts on a piece that could
        // begin a path.
        RightDrag(new Vector3(20, 0, 0), 5);
        // The camera kept the press over the fighter from the path drawing.
        Assert.Equal(DrawPathStatus.NOTHING, DrawPath.status);
        Assert.Equal(CameraStatus.DRAG, cameraMod.status);
        Input.SetMouseButton(1, false);
        Frames(1);
        Assert.Equal(CameraStatus.BREAK, cameraMod.status);
        Assert.True(RunUntil(() => cameraMod.status == CameraStatus.NOTHING, 5));
        float released = CameraObj.transform.position.x;
        Frames(2);
        // Dragging right moved the camera toward lower x, and it keeps moving that way for two
        // frames after the status reads NOTHING.
        Assert.True(CameraObj.transform.position.x < released && released < x);
        // A drag straight after the flick takes the camera again.
        RightDrag(new Vector3(-20, 0, 0), 5);
        Assert.Equal(CameraStatus.DRAG, cameraMod.status);
        Input.SetMouseButton(1, false);
        Frames(30);
        Assert.Equal(CameraStatus.NOTHING, cameraMod.status);
        // The reverse drag carries the camera back past where the flick left it.
        Assert.True(CameraObj.transform.position.x > released);
    }

    [Fact]
    public void HandheldPinch_Zooms()
    {
        StartLevel1();
        SystemInfo.deviceType = DeviceType.Handheld;
        Input.SetTouches(new Touch { position = new Vector2(600, 360) }, new Touch { position = new Vector2(680, 360) });
        Frames(2);
        Input.SetTouches(new Touch { position = new Vector2(560, 360) }, new Touch { position = new Vector2(720, 360) });
        Frames(1);
        // The two touches spread from 80 to 160 pixels apart, a growth of 80, and the zoom is
        // expected to be 80/720.
        Assert.Equal(80f / 720, CameraObj.zoomToTime, 4);
    }

    [Fact]
    public void Camera_KeepsWithinItsLimitsAroundItsOrigin()
    {
        StartLevel1();
        Input.mousePosition = new Vector3(100, 100, 0);
        float least = float.MaxValue;
        for (int i = 0; i < 300; i++)
        {
            RightDrag(new Vector3(4, 2, 0), 1);
            least = Mathf.Min(least, CameraObj.transform.position.x);
        }
        // Level_1 sets the origin to (2.2, 0, 3.8); the rig's limits are 6 each way.
        Assert.True(least >= 2.2f - 6 - 0.001f);
        // After 300 drags the camera rests on the limit in both x and z, not merely inside it.
        Assert.Equal(2.2f - 6, CameraObj.transform.position.x, 2);
        Assert.Equal(3.8f - 6, CameraObj.transform.position.z, 2);
    }
}
