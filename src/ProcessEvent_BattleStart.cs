/*
 * Starts the battle through the controller obtained from BattleDirector when the event begins; End
 * does nothing.
 */
using UnityEngine;

public class ProcessEvent_BattleStart : ProcessEvent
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
        
        
        BattleDirector.GetInstance().GetBattleCtrl().StartBattle();
     
    }

    public override void End()
    {

    }

}
