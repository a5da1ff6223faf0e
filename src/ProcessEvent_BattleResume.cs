/*
 * Resumes the battle controller through BattleDirector when the event begins; End does nothing.
 */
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

        BattleDirector.GetInstance().GetBattleCtrl().Resume();
    }

    public override void End()
    {

    }
}
