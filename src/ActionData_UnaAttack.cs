/*
 * A jump attack over an enemy whose damage grows with the user's jump count. Use schedules effect
 * and damage callbacks, then reads "jumpCount" from user.otherArgs. For each extra hit it adds a
 * callback that deals 1 direct damage, spread over the rest of the animation. Every fifth jump
 * runs critical and uses the whole count for extra hits; other jumps cap them at 3.
 */
using System;
using UnityEngine;

public class ActionData_UnaAttack : ActionData
{
	public float timing = 0.3f;
	public float atkTiming = 0.1f;
    public float atkPerJump = 1;
	public GameObject atkFXPrefab;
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

        Vector2 middlePos = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

        targetMap = MapUtil.GetMapByVec2(middlePos);

        var targetArgs = targetMap.chess.GetArgs();

        request.Add("defArgs", targetArgs);
        this.request_temp = request;

        emitFocusLineFX();
        // 添加动画组件
        user.AnimComp_AddTimeListener(new TimeListener(atkTiming, this.attackOnTime));
        // The hit effect and the base damage are separate callbacks registered for the same time.
        user.AnimComp_AddTimeListener(new TimeListener(timing, this.hitOnTime));
        user.AnimComp_AddTimeListener(new TimeListener(timing, this.hurtOnTime));
        if (user.otherArgs.ContainsKey("jumpCount"))
        {
            // The stored value goes through ToString and int.Parse, so it must be integer text.
            float jumpCount = int.Parse(user.otherArgs["jumpCount"].ToString());
            float extraTimes;
            // Example: jumpCount 4 gives (4+1) % 5 == 0, so critical runs and there are 4 extra
            // hits. jumpCount 6 is capped to 3.
            if ((jumpCount + 1) % 5 == 0)
            {                
                GameObject obj = GameObject.Instantiate(this.criticalFXPrefab);
                float powerTemp = power;
				critical(obj);
				power = powerTemp;

                extraTimes = jumpCount;
            }
            else
            {
                extraTimes = jumpCount > 3 ? 3 : jumpCount;
            }

            // Spreads hits over what is left after timing. Example: timing 0.3 and jumpCount 4
            // give a step of 0.175 and hits at 0.475, 0.65, 0.825 and 1.0. When jumpCount is 0 the
            // loop never runs, so the division result is unused.
            float eachTiming = (1 - timing) / (jumpCount);
            
            for (int i = 1; i <= extraTimes; i ++)
            {
                user.AnimComp_AddTimeListener(new TimeListener(timing + eachTiming * i, this.extraHurtOnTime));
            }
            
        }

        // The count is raised only after it was read, so this jump's extra hits use the earlier
        // total.
        addJumpCount(1);
    }

    public void attackOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];
        ChessObj targetChess = (ChessObj) defArgs["owner"];
        if (atkFXPrefab != null)
        {
			// The attack effect stays at the user and faces the target, unlike the hit effect,
			// which ends on the target.
			GameObject fx = emitFX(this.atkFXPrefab, this.user.gameObject);
            fx.transform.position = this.user.gameObject.transform.position;
            fx.transform.LookAt(targetChess.gameObject.transform);
        }
    }

    public void hitOnTime()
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
    }

    public void hurtOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];
        ChessObj targetChess = (ChessObj) defArgs["owner"];
		targetChess.Hurt(request_temp);
    }

    /**
     * 额外伤害每次+1且不走属性运算,直接设置.
     */ 
    public void extraHurtOnTime()
    {
        DictSO defArgs = (DictSO) request_temp["defArgs"];
        CharacterObj targetChess = (CharacterObj) defArgs["owner"];

        targetChess.HurtDirectly(1);
    }
}
