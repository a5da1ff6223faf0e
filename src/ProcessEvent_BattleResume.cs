using UnityEngine;

public class ProcessEvent_BattleResume : ProcessEvent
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

        BattleDirector battleDirectore = BattleDirector.GetInstance();
        // Counterpart of ProcessEvent_BattlePause, resuming the battle controller when this step
        // begins.
        battleDirectore.GetBattleCtrl().Resume();
    }

    public override void End()
    {

    }
}
