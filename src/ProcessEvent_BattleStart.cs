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
        
        BattleDirector battleDirectore = BattleDirector.GetInstance();
        
        // Starts the battle on Begin. End is empty, so ending this step does not stop it.
        battleDirectore.GetBattleCtrl().StartBattle();
     
    }

    public override void End()
    {

    }

}
