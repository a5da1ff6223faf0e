/*
 * Wraps an action request as a command. The constructor stores the request in args. Do unpacks the
 * acting character and the action, and logs and returns if any entry is missing or of the wrong
 * type. It then checks CanUse again and passes the request to the owner's Action. Undo and Cancel
 * do nothing.
 */
using System;

public class CmdAction : CmdData
{
    public CmdAction(DictSO request) : base()
    {
        this.args["request"] = request;
    }

    public override void Do()
    {
        DictSO request;
        DictSO args;
        CharacterObj from;
        ActionData action;

        try
        {
            request = (DictSO) this.args["request"];
            args = (DictSO) request["userArgs"];
            from = (CharacterObj) args["owner"];
            action = (ActionData) request["action"];
        }
        catch (System.Exception)
        {
            UnityEngine.Debug.Log("[CmdAction] : Some arg is missing.");
            return;
        }

        // CanUse is checked when Do runs, so if the board no longer allows the action, the command
        // returns without acting.
        if (!action.CanUse(request))
        {
            return;
        }

        from.Action(request);
    }

    public override void Undo()
    {
    }

    public override void Cancel()
    {
    }
}
