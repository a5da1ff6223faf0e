using System;
using UnityEngine;
using Xunit;

// The engine's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts on an empty scene and plays frames as Unity's player does.
/// What the game prints (Debug.Log, UI texts) is kept in Printed.
/// </summary>
public abstract class EngineTest : IDisposable
{
    public const float Frame = 1 / 30f;

    readonly System.IO.StringWriter printed = new System.IO.StringWriter();
    readonly System.IO.TextWriter console = Console.Out;

    protected EngineTest()
    {
        Engine.Reset();
        Console.SetOut(printed);
    }

    protected string Printed { get { return printed.ToString(); } }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Tick(Frame);
    }

    /// <summary>Level_1, as LevelCtrl loads it, played until the player's turn has begun.</summary>
    protected static void StartLevel1()
    {
        LevelCtrl.Load("Level_1");
        Assert.True(RunUntil(() => BattleDirector.instance != null && BattleDirector.instance.GetBattleCtrl() != null
            && BattleDirector.instance.GetBattleCtrl().status == BattleStatus.PLAY));
    }

    /// <summary>Plays frames until the condition holds; false when it never does within maxFrames.</summary>
    protected static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            Engine.Tick(Frame);
        }
        return condition();
    }
}
