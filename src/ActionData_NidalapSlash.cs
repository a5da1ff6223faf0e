/*
 * A jump attack over an adjacent enemy. CanUse needs a target cell in range whose middle cell
 * exists, can be jumped (canJump) and holds an enemy. Use takes the jumped piece from the first
 * cell between fromMap and nextMap and stores its args as defArgs. It schedules an effect callback
 * at atkTiming and a damage callback at timing. If power times user.atk would take the target's hp
 * to zero or below, Use also runs critical and schedules vampireOnTime.
 */
using System;
using UnityEngine;

public class ActionData_NidalapSlash : ActionData
{
	public float timing = 0.3f;
	public float atkTiming = 0.1f;
	public GameObject atkFXPrefab;
	public GameObject hitFXPrefab;
	public GameObject criticalFXPrefab;
	public float vampireTiming = 0.8f;

    /// <summary>
    /// Holds the most recent hit effect created by hitOnTime.
    /// </summary>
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
            log("[ActionData_JumpAttack] : get dict error");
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
        if (!isEnemy(owner, middleMap.chess))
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
        MapObj targetMap;

        // Uses the fromMap and nextMap fields. The first cell between them holds the piece being
        // jumped.
        Vector2 middlePos = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

        targetMap = MapUtil.GetMapByVec2(middlePos);

        var targetArgs = targetMap.chess.GetArgs();

        request.Add("defArgs", targetArgs);
        this.request_temp = request;

        emitFocusLineFX();
        // 添加动画组件
        user.AnimComp_AddTimeListener(new TimeListener(atkTiming, this.attackOnTime));
        user.AnimComp_AddTimeListener(new TimeListener(timing, this.hitOnTime));
        addJumpCount(1);
        // Example: with hp 3, power 1 and atk 3, the estimate is 0, so the critical branch runs.
        if (((CharacterObj)targetMap.chess).hp - power * user.atk <= 0)
        {
			GameObject obj = GameObject.Instantiate(this.criticalFXPrefab);
            // power is saved before critical and restored after it, so hitOnTime later deals
            // damage with the value from before the call.
            float powerTemp = power;
			critical(obj);
			power = powerTemp;
            user.AnimComp_AddTimeListener(new TimeListener(vampireTiming, this.vampireOnTime));
        }        
    }

    private void attackOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];
        ChessObj targetChess = (ChessObj) defArgs["owner"];
        if (atkFXPrefab != null)
        {
			// The effect is placed at the user and turned toward the target, then moved onto the
			// target, so it keeps the user-to-target facing.
			GameObject fx = emitFX(this.atkFXPrefab, targetChess.gameObject);
            fx.transform.position = this.user.gameObject.transform.position;
            fx.transform.LookAt(targetChess.gameObject.transform);
			fx.transform.position = targetChess.gameObject.transform.position;
        }
    }

    private void hitOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];
        ChessObj targetChess = (ChessObj) defArgs["owner"];

        if (hitFXPrefab != null)
        {
			hitFXObj = emitFX(this.hitFXPrefab, targetChess.gameObject);
            hitFXObj.transform.position = this.user.gameObject.transform.position;
            hitFXObj.transform.LookAt(targetChess.gameObject.transform);
			hitFXObj.transform.position = targetChess.gameObject.transform.position;
        }

		// Damage lands at timing, after the attack effect scheduled at atkTiming.
		targetChess.Hurt(request_temp);
    }

    void vampireOnTime()
    {
        // Passes -1 to HurtDirectly on the attacker, not the target.
        this.user.HurtDirectly(-1);
    }
}
