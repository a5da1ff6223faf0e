/*
 * When the event begins, registers a named battle ending with the battle controller, passing it a
 * condition and a node. InitByJson builds these through ProcessFactory from the endingCondition
 * and endingNode JSON entries.
 */
using UnityEngine;

public class ProcessEvent_BattleAddEnding:ProcessEvent
{
    public string endingName ;

    public ProcessNode node;

    public ProcessCondition condition;
    void Start()
    {

    }

    void Update()
    {

    }

    public override void Begin()
    {
        
        // Any field whose key was absent from the JSON keeps its prior value and is passed on
        // unchanged.
        BattleDirector.GetInstance().GetBattleCtrl().AddEnding(endingName,condition, node);
    }

    public override void End()
    {

    }

    public override void InitByJson(string param)
    {
        DictSO paramDict = DictSO.Json(param);
        if (paramDict.ContainsKey("endingName"))
        {
            endingName = paramDict["endingName"].ToString();
        }
        if (paramDict.ContainsKey("endingCondition"))
        {
            string conJson = paramDict["endingCondition"].ToString();
            condition = ProcessFactory.CreateConditionByJson(conJson);
        }
        if (paramDict.ContainsKey("endingNode"))
        {
            node = ProcessFactory.CreateNodeByJson(paramDict["endingNode"].ToString());
        }

    }
}
