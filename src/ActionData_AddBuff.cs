/*
 * Puts a buff on the piece that is jumped over. CanUse accepts only an in-range, valid two-cell
 * jump over a character, and that character's enemy status must suit the type setting. Use records
 * the jumped piece's arguments under "defArgs" and schedules AddBuffOnTime on the user's animation
 * at timing. The callback spawns an optional hit effect and gives a freshly instantiated BuffData
 * to the defender. Each use also adds one to the run's jump combo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionData_AddBuff : ActionData
{
    // INPUT
    public GameObject buffPrefab;
    /// <summary>
    /// Point on the user's animation timeline, passed to TimeListener, at which AddBuffOnTime runs.
    /// </summary>
    public float timing = 0.3f;

    public AddBuffTarget type = AddBuffTarget.BOTH;

    public GameObject hitFXPrefab;  // FROM CHILD
    GameObject hitFXObj;

    // ===================================================

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap, nextMap, middleMap;
        DictSO userArgs;
        CharacterObj user;

        try
        {
            fromMap = (MapObj)request["fromMap"];
            nextMap = (MapObj)request["toMap"];
            userArgs = (DictSO)request["userArgs"];
            user = (CharacterObj)userArgs["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_AddBuff] : get dict error");
            return false;
        }

        if (!isInRange(fromMap, nextMap)) return false;
        middleMap = getMiddleMap(fromMap, nextMap);
        if (middleMap == null) return false;
        if (!canJump(fromMap, nextMap)) return false;

        bool isEnemy = this.isEnemy(user, middleMap.chess);

        // ENEMY needs an enemy in the middle and FRIEND needs a non-enemy; BOTH accepts either.
        // After that, isCharacter still rejects non-characters and "system" team members.
        switch (type)
        {
            case AddBuffTarget.ENEMY:
                if (!isEnemy) return false;
                break;
            case AddBuffTarget.FRIEND:
                if (isEnemy) return false;
                break;
            case AddBuffTarget.BOTH:
                break;
        }

        if (!isCharacter(middleMap.chess)) return false;
        return true;
    }

    public override bool SetArgs(DictSO request)
    {
        return trySetBaseArgs(request);
    }

    public override void Use(DictSO request)
    {
        // Reads the middle cell from the fromMap and nextMap stored by SetArgs, and takes index 0
        // without a check. It expects CanUse to have confirmed that the jump exists.
        List<Vector2> middleMapVecList = MapUtil.GetBetweenList(fromMap.position, nextMap.position);
        MapObj middleMap = MapUtil.GetMapByVec2(middleMapVecList[0]);

        DictSO def = middleMap.chess.GetArgs();
        request.Add("defArgs", def);

        request_temp = request;
        user.AnimComp_AddTimeListener(new TimeListener(timing, AddBuffOnTime));
        addJumpCount(1);

    }

    public void AddBuffOnTime()
    {
        DictSO def = (DictSO)request_temp["defArgs"];
        ChessObj defSide = (ChessObj)def["owner"];

        if (hitFXPrefab != null) hitFXObj = emitFX(hitFXPrefab, defSide.gameObject);

        // Each use instantiates a new buff object from the prefab, so defenders never share a buff
        // instance.
        GameObject buffObj = Instantiate(buffPrefab);
        BuffData buff = buffObj.GetComponent<BuffData>();
        ((CharacterObj)defSide).AddBuff(buff);
    }
}
