/*
 * A dash attack. CanUse needs a target cell in range, an existing empty landing cell dashDistance
 * cells toward it, and at least one enemy character on the line between. Use collects every piece
 * on that line, stores their args in the request kept as request_temp, and adds time listeners to
 * the user's animation: one damage callback per piece, delayed by its distance, and dashDistance
 * smoke callbacks. DamageOnTime and DashSmokeOnTime each step their own counter, and Use resets
 * both counters.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ActionData_LancerDash : ActionData
{
    public float timing = 0.4f;
    public int dashDistance = 4;
    public GameObject hitFXPrefab;
    public GameObject smokeFXPrefab;

    /// <summary>
    /// Extra normalized animation time added per cell of distance, used for both the damage and the
    /// smoke listeners.
    /// </summary>
    public float eachTiming = 0.1f;

    /// <summary>
    /// hurtIdx picks the next entry of defArgList to damage; dashIdx counts the smoke puffs emitted
    /// so far.
    /// </summary>
    int hurtIdx = 0;
    int dashIdx = 0;

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap = (MapObj) request["fromMap"];
        MapObj toMap = (MapObj) request["toMap"];
        DictSO args = (DictSO) request["userArgs"];
		CharacterObj owner = (CharacterObj) args["owner"];

        if (!isInRange(fromMap, toMap))
        {
            return false;
        } 
        // The landing cell is dashDistance cells along the snapped direction. A missing or
        // occupied landing cell rejects the dash.
        int direction = MapUtil.GetDirectionIntByVec2(MapUtil.GetDirection(fromMap.position, toMap.position));
        MapObj map = MapUtil.GetMapByVec2(MapUtil.GetByDirectionDistance(fromMap.position, direction, dashDistance));
        if (map == null || map.chess != null)
        {
            return false;
        }
        // Allies and non-character pieces on the line do not make the dash usable on their own,
        // but Use still schedules damage for every piece it finds.
        bool noCharacter = true;
        List<ChessObj> targetList = getDashDirTargetList(fromMap, toMap);

        foreach (ChessObj targetChess in targetList)
        {
            if (!isCharacter(targetChess))
            {
                continue;
            }
            if (!isEnemy(owner, targetChess))
            {
                continue;
            }
            noCharacter = false;
            break;
        }

        if (noCharacter)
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
        MapObj toMap = (MapObj) request["toMap"];

        // Reads the inherited fromMap field, not request["fromMap"].
        List<ChessObj> targetList = getDashDirTargetList(fromMap, toMap);
        
        List<DictSO> targetArgsList = new List<DictSO>();
        
        Vector2 direction = MapUtil.GetDirection(fromMap.position, toMap.position);

        // nextMap is the landing cell, and DashSmokeOnTime uses it as the end of the smoke path.
        this.nextMap = MapUtil.GetMapByVec2(fromMap.position + direction * dashDistance);

        // The first piece found on the line becomes defArgs. Every piece, including that one, goes
        // into defArgList.
        ChessObj targetChess = null;
        foreach (ChessObj chess in targetList)
        {
            if (targetChess == null)
            {
                targetChess = chess;
            }
            targetArgsList.Add(chess.GetArgs());
        }

        request.Add("defArgs", targetChess.GetArgs());
        request.Add("defArgList", targetArgsList);
        this.request_temp = request;
        hurtIdx = 0;
        dashIdx = 0;

        emitFocusLineFX();


        // Example: with timing 0.4, eachTiming 0.1 and a target 2 cells away, the listener fires
        // at 0.6. Clamp01 caps far targets at 1.0. DamageOnTime takes targets by hurtIdx, so its
        // i-th call hurts entry i whichever listener fired.
        for (int i = 0; i < targetArgsList.Count; i ++)
        {
            ChessObj chess = (ChessObj) targetArgsList[i]["owner"];
            int cost = MapUtil.GetDistance(fromMap.position, chess.map.position);

            float animTiming = Mathf.Clamp01(timing + eachTiming * cost);
            this.user.AnimComp_AddTimeListener(new TimeListener(animTiming, this.DamageOnTime));
            log("[ActionData_LancerDash] : set target : " + targetArgsList[i]["owner"] + " use on " + animTiming);
        }


        // 添加动画组件
        for (int i = 0; i < dashDistance; i ++)
        {
            // With the defaults and dashDistance 4, smoke fires at 0.4, 0.5, 0.6 and 0.7.
            float animTiming = Mathf.Clamp01(timing + eachTiming * i);
            this.user.AnimComp_AddTimeListener(new TimeListener(animTiming, this.DashSmokeOnTime));
        }
    }

    public void DamageOnTime()
    {
        List<DictSO> targetArgsList;
        DictSO targetArgs;
        ChessObj target;

        // If the list is missing or hurtIdx runs past its end, the callback logs and returns
        // without hurting anyone.
        try
        {
            targetArgsList = (List<DictSO>) request_temp["defArgList"];
            targetArgs = targetArgsList[hurtIdx];
            target = (ChessObj) targetArgs["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_LancerDash] : get def side error");
            return;
        }

        if (hitFXPrefab != null)
        {
            GameObject tmp_hitFXObj = GameObject.Instantiate(this.hitFXPrefab);
            tmp_hitFXObj.transform.position = target.gameObject.transform.position;
        }

        // Every target receives the same request_temp, so its defArgs always names the first piece
        // on the line.
        target.Hurt(request_temp);

        hurtIdx ++;
    }

    public void DashSmokeOnTime()
    {
        // The float cast avoids integer division. With dashDistance 4, puffs sit at 0, 0.25, 0.5
        // and 0.75 of the way to the landing cell, never on the cell itself.
        float lerp = ((float)dashIdx) / dashDistance;
        Vector3 pos = Vector3.Lerp(this.fromMap.gameObject.transform.position, this.nextMap.gameObject.transform.position, lerp);
        dashIdx ++;

        GameObject obj = emitFX(this.smokeFXPrefab, null);

		obj.transform.position = pos;


    }

	/**
	 * 获取冲刺方向上的棋子列表.
	 */
	private List<ChessObj> getDashDirTargetList(MapObj  fromMap, MapObj  toMap)
	{
		// Walks each cell of the line and skips cells that are off the map or empty.
		List<ChessObj> targetList = new List<ChessObj>();
		int direction = MapUtil.GetDirectionIntByVec2(MapUtil.GetDirection(fromMap.position, toMap.position));
		List<Vector2> posList = MapUtil.GetLineListByDirectionDistance(fromMap.position, direction, dashDistance);

		foreach (Vector2 linePos in posList)
		{
			MapObj lineMap = MapUtil.GetMapByVec2(linePos);
			if (lineMap == null)
			{
				continue;
			} 
			if (lineMap.chess == null)
			{
				continue;
			}
			ChessObj targetChess = lineMap.chess;
			targetList.Add(targetChess);
		}
		return targetList;
	}
}
