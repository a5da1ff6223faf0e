/*
 * A move action. CanUse accepts a target cell in range that holds no piece, and logs and rejects
 * the request if the map entries are missing or of the wrong type. SetArgs does only base setup,
 * and Use has no body.
 */
using System;
using UnityEngine;

public class ActionData_Walk : ActionData
{
    public ActionData_Walk() : base()
    {
    }

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap, toMap;
        try 
        {
            fromMap = (MapObj) request["fromMap"];
            toMap = (MapObj) request["toMap"];
        }
        catch (Exception)
        {
            log("[ActionData_Walk] : get dict error");
            return false;
        }
        if (!isInRange(fromMap, toMap))
        {
            return false;
        }

        // Any piece in the cell, friend or foe, blocks the move.
        if (toMap.chess != null)
        {
            return false;
        }

        return true;
    }

    public override bool SetArgs(DictSO request)
    { 
        return trySetBaseArgs(request);
    }

    public override void Use(DictSO request)
    {
    }
}
