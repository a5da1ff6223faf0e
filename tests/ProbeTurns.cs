using UnityEngine;
using Xunit;
public class ProbeTurns : Level1Test
{
    [Fact]
    public void Probe()
    {
        LoadToPlayerTurn();
        Draw(false, Map(1, 1), Map(1, 2));
        System.Console.Error.WriteLine("PROBE after drag " + Director.GetDrawPathMod().status);
        Input.SetMouseButton(0, false); Frames(1);
        System.Console.Error.WriteLine("PROBE after up " + Director.GetDrawPathMod().status + " cam " + Director.GetCameraMod().status);
    }
}
