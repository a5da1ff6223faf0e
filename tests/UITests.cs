using UnityEngine;
using Xunit;

/// <summary>
/// What the battle shows: banners, panels, bubbles, numbers, HP bars and the skip button.
/// </summary>
public class UITests : EngineTest
{
    [Fact]
    public void HoldingSkipDuringARunSpeedsTimeUpToForwardSpeedAndLettingGoEasesItBack()
    {
        BoardTests.PlayLevel1();
        RunPathMod run = BattleDirector.GetInstance().GetRunPathMod();
        UI_Manager ui = BattleDirector.GetInstance().GetUIManager();
        BattleDirector.GetInstance().GetBattleCtrl().TurnEnd();
        Assert.True(RunUntil(() => run.status == RunPathStatus.RUNNING, 200));
        ui.SkipBtnDown();
        Frames(30);
        System.IO.File.WriteAllText("/tmp/board/out.txt", Printed + " ts " + Time.timeScale);
        Assert.Equal(run.forwardSpeed, Time.timeScale);
        ui.SkipBtnUp();
        Frames(1);
        Assert.True(Time.timeScale < run.forwardSpeed);
        Frames(30);
        Assert.Equal(1, Time.timeScale);
    }
}
