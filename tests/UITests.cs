/*
 * Checks the battle's on-screen effects by finding components under the UI manager's root and
 * stepping frames. The tests look at how each effect fades, follows world positions through the
 * main camera and is destroyed. The skip test holds and releases the skip button during an enemy
 * run and reads Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the battle shows: banners, panels, the chat bubble, hurt numbers, HP bars and the skip button.
/// </summary>
public class UITests : EngineTest
{
    /// <summary>
    /// Projects a world point to screen space, where followers such as the bubble, numbers and bars
    /// are expected to sit.
    /// </summary>
    static Vector2 OnScreen(Vector3 world) { return RectTransformUtility.WorldToScreenPoint(Camera.main, world); }

    static T[] UI<T>() { return BattleDirector.GetInstance().GetUIManager().uiRoot.GetComponentsInChildren<T>(); }

    [Fact]
    public void Level1ShowsItsFocusLinesChatBubbleOpeningBannerAndAnEndingText()
    {
        LevelCtrl.Load("Level_1");
        Frames(2);
        // From two frames in, the focus line is gone 16 frames later; the bubble fades in to alpha
        // 1, sits 2 units along z from p_fighter, fades out, and is destroyed by frame 88.
        GameObject focusLine = UI<FXObj_FocusLine>()[0].gameObject;
        FXObj_ChatBuble bubble = UI<FXObj_ChatBuble>()[0];
        Assert.Equal("Here they come!", bubble.txt.text);
        Assert.True(bubble.cgroup.alpha < 1);
        Frames(16);
        Assert.True(focusLine == null);
        Assert.Equal(1, bubble.cgroup.alpha);
        Frames(20);
        Assert.Equal(OnScreen(GameObject.Find("p_fighter").transform.position + new Vector3(0, 0, 2)), (Vector2)bubble.transform.position);
        Frames(15);
        Assert.True(bubble.cgroup.alpha < 1);
        Frames(16);
        Assert.True(bubble == null);

        Assert.True(RunUntil(() => Printed.Contains("Battle Start")));
        Assert.Equal("Battle Start", UI<FXObj>()[0].GetComponentsInChildren<Text>()[0].text);

        // The UIEnding panel shows its text and is destroyed within 91 frames.
        BoardTests.Run("{'event': 'ProcessEvent_UIEnding', 'endingText': 'Win'}");
        Text ending = GameObject.Find("Panel_Ending(Clone)").GetComponentsInChildren<Text>()[0];
        Assert.Equal("Win", ending.text);
        Frames(91);
        Assert.True(ending == null);
    }

    [Fact]
    public void HurtNumbersShowDamageAndGreenHealsAtThePieceAndItsHPBarFollowsIt()
    {
        LevelCtrl.Load("Level_1");
        Frames(60);
        CharacterObj fighter = GameObject.Find("p_fighter").GetComponent<CharacterObj>();
        // Damage 2 then heal 1 make two numbers in that order: a non-green -2 and a green +1,
        // placed over the model.
        fighter.HurtDirectly(2);
        fighter.HurtDirectly(-1);
        FXObj_HurtNumber[] numbers = UI<FXObj_HurtNumber>();
        Assert.Equal("-2", numbers[0].text.text);
        Assert.Equal("+1", numbers[1].text.text);
        Assert.Equal(Color.green, numbers[1].text.color);
        Assert.NotEqual(Color.green, numbers[0].text.color);
        Assert.Equal(OnScreen(fighter.model.transform.position), (Vector2)numbers[0].transform.position);

        Frames(1);
        UI_CharacterData bar = fighter.infoComp.ui_Data;
        // A frame later the bar reads 4/5: a 5 hp fighter, minus 2, plus 1.
        Assert.Equal("4/5", bar.hpText.text);
        Assert.Equal(OnScreen(fighter.transform.position + bar.offset), (Vector2)bar.transform.position);
        Frames(30);
        // Both numbers are destroyed within 31 frames.
        Assert.True(numbers[0] == null && numbers[1] == null);

        // A hit whose action has no user.
        ActionData hit = fighter.actionList[0].GetCopy();
        hit.fromMap = fighter.map;
        fighter.Hurt(new DictSO { { "action", hit }, { "userArgs", new DictSO() } });
        Assert.Equal("-1", Assert.Single(UI<FXObj_HurtNumber>()).text.text);
    }

    [Fact]
    public void HoldingSkipDuringARunSpeedsTimeUpToForwardSpeedAndLettingGoEasesItBack()
    {
        StartLevel1();
        RunPathMod run = BattleDirector.GetInstance().GetRunPathMod();
        UI_Manager ui = BattleDirector.GetInstance().GetUIManager();
        // Ending the player turn lets the enemy run a path; skip is only pressed once run.status
        // is RUNNING.
        BattleDirector.GetInstance().GetBattleCtrl().TurnEnd();
        Assert.True(RunUntil(() => run.status == RunPathStatus.RUNNING, 200));
        ui.SkipBtnDown();
        Frames(1);
        // Holding skip raises timeScale over frames up to forwardSpeed, and letting go eases it
        // back to 1 within about 20 frames.
        Assert.True(Time.timeScale > 1);
        Frames(20);
        Assert.Equal(run.forwardSpeed, Time.timeScale);
        ui.SkipBtnUp();
        Frames(1);
        Assert.True(Time.timeScale < run.forwardSpeed);
        Frames(20);
        Assert.Equal(1, Time.timeScale);

        ui.SkipBtnDown();
        Assert.True(RunUntil(() => Time.timeScale == run.forwardSpeed, 200));
        // Destroying the run mode while skipping puts timeScale back to 1 on the next frame.
        Object.Destroy(run);
        Frames(1);
        Assert.Equal(1, Time.timeScale);
    }
}
