/*
 * A melee attack on an enemy character in the target cell. SetArgs resets nextMap to fromMap, so
 * the user stays in place. Use stores the target's args as defArgs and schedules DamageOnTime at
 * timing. DamageOnTime places the hit effect halfway between user and target, turns it toward the
 * target, and calls Hurt with the stored request.
 */
using System;
using UnityEngine;

public class ActionData_Punch : ActionData
{
    public float timing = 0.5f;
    public GameObject hitFXPrefab;

    GameObject hitFXObj;   

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap, toMap;
        DictSO args = (DictSO) request["userArgs"];
        CharacterObj owner = (CharacterObj) args["owner"];
        try 
        {
            fromMap = (MapObj) request["fromMap"];
            toMap = (MapObj) request["toMap"];
        }
        catch (Exception)
        {
            log("[ActionData_Punch] : get dict error");
            return false;
        }
        if (!isInRange(fromMap, toMap))
        {
            return false;
        }

        // An empty cell is rejected before the character and enemy checks, which read toMap.chess.
        if (toMap.chess == null)
        {
            return false;
        }
        if (!isCharacter(toMap.chess))
        {
            return false;
        }
        if (!isEnemy(owner, toMap.chess))
		{
			return false;
		}

        return true;
    }

    public override bool SetArgs(DictSO request)
    { 
        if (!trySetBaseArgs(request))
        {
            return false;
        }
        MapObj fromMap = (MapObj) request["fromMap"];
        // Overrides whatever nextMap trySetBaseArgs set.
        nextMap = fromMap;
        return true;
    }

    public override void Use(DictSO request)
    {
        MapObj toMap = (MapObj) request["toMap"];
        var targetArgs = toMap.chess.GetArgs();

        request.Add("defArgs", targetArgs);
        this.request_temp = request;

        emitFocusLineFX();
        
        user.AnimComp_AddTimeListener(new TimeListener(timing, this.DamageOnTime));


    }

    public void DamageOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];

        ChessObj targetChess = (ChessObj) defArgs["owner"];

        if (hitFXPrefab != null)
        {
            hitFXObj = GameObject.Instantiate(this.hitFXPrefab);
            // The midpoint is the average of the two world positions.
            Vector3 middlePos = (targetChess.gameObject.transform.position + this.user.gameObject.transform.position) * 0.5f;
            hitFXObj.transform.position = middlePos;
            hitFXObj.transform.LookAt(targetChess.gameObject.transform);
        }

        targetChess.Hurt(request_temp);
    }
}
