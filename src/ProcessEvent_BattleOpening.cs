using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class ProcessEvent_BattleOpening : ProcessEvent
{
   

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Begin()
    {
        // Starts the opening UI. End is empty, so this step leaves nothing to undo.
        BattleDirector.GetInstance().GetUIManager().PlayStart();
    }

    public override void End()
    {

    }
}
