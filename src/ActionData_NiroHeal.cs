/*
 * A jump heal on an ally. CanUse follows the jump-attack checks, but the jumped piece must be a
 * character that is not an enemy. Use stores that piece's args and makes power negative, so the
 * later Hurt call in HealOnTime heals. If the ally has 1 hp or less, Use runs critical and sets
 * power to the full missing health.
 */
using System;
using UnityEngine;

public class ActionData_NiroHeal : ActionData
{
    public float timing = 0.3f;
    public GameObject hitFXPrefab;
    public GameObject criticalFXPrefab;

    GameObject hitFXObj;   

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap, toMap, middleMap;
        DictSO args;
        CharacterObj owner;

        try 
        {
            fromMap = (MapObj) request["fromMap"];
            toMap = (MapObj) request["toMap"];
            args = (DictSO) request["userArgs"];
            owner = (CharacterObj) args["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_NiroHeal] : get dict error");
            return false;
        }

        if (!isInRange(fromMap, toMap))
        {
            return false;
        }

        middleMap = getMiddleMap(fromMap, toMap);
        if (middleMap == null)
        {
            return false;
        }
        if (!canJump(fromMap, toMap))
        {
            return false;
        }
        // The enemy test runs before the character test, so an enemy non-character is rejected by
        // the first check.
        if (isEnemy(owner, middleMap.chess))
        {
            return false;
        }
        if (!isCharacter(middleMap.chess))
        {
            return false;
        }

        return true;
    }

    public override bool SetArgs(DictSO request)
    {
        // Keeps power as it was before trySetBaseArgs. Use makes it negative.
        float powerTemp = power;
        bool ret = trySetBaseArgs(request);
        power = powerTemp;
        return ret;
    }

    public override void Use(DictSO request)
    {
        MapObj targetMap;

        Vector2 middlePos = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

        targetMap = MapUtil.GetMapByVec2(middlePos);

        var targetArgs = targetMap.chess.GetArgs();

        request.Add("defArgs", targetArgs);

        DictSO userArgs = (DictSO) request["userArgs"];
        // 负数表示治疗
        power = -1 * Mathf.Abs(power);
        this.request_temp = request;

        // 添加动画组件
        user.AnimComp_AddTimeListener(new TimeListener(timing, this.HealOnTime));
        addJumpCount(1);
        CharacterObj targetChess = (CharacterObj) targetMap.chess;
        // The low-hp branch replaces the power set just above, and HealOnTime reads the replaced
        // value when it fires later.
        if (targetChess.hp <= 1)
        {
			GameObject obj = GameObject.Instantiate(this.criticalFXPrefab);
			critical(obj);
            // Example: with hpMax 5 and hp 1, power becomes -4, which restores the ally to full.
            power = (targetChess.hpMax - targetChess.hp) * -1;
        }
    }

    public void HealOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];

        ChessObj targetChess = (ChessObj) defArgs["owner"];

        if (hitFXPrefab != null)
        {
			hitFXObj = emitFX(this.hitFXPrefab, targetChess.gameObject);
        }

		targetChess.Hurt(request_temp);
    }
}
