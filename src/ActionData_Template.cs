/*
 * A minimal action skeleton. CanUse always returns false, SetArgs only does the base setup, and
 * Use has no body.
 */
using UnityEngine;

public class ActionData_Template : ActionData
{
    public ActionData_Template() : base()
    {
    }

    public override bool CanUse(DictSO request)
    {
        return false;
    }

    public override bool SetArgs(DictSO request)
    { 
        return trySetBaseArgs(request);
    }

    public override void Use(DictSO request)
    {
    }
}
