/*
 * Pauses the battle controller through BattleDirector when the event begins; End does nothing.
 */
using UnityEngine;

public class ProcessEvent_BattlePause : ProcessEvent
{
    
        void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Begin()
    {

        BattleDirector.GetInstance().GetBattleCtrl().Pause();
    }

    public override void End()
    {

    }
}
