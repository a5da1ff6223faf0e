/*
 * Makes an area attack around the landing cell. CanUse takes range plus either an enemy jumped
 * piece or at least one enemy character within aroundDistance of the landing cell, and it checks
 * the jump only when a between cell exists. Use gathers the area targets into defArgList and
 * schedules one ExtraDamageOnTime per target, starting at groundTiming and spaced by eachTiming.
 * Each call hurts defArgList[hurtIdx] and then advances the index, and the wave effect plays on
 * the first hit. The jumped piece's arguments go into the request under "defArgs", but damage is
 * dealt only through defArgList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionData_AroundAttack : ActionData
{
    // INPUT
    public GameObject hitFXPrefab;
    public GameObject waveFXPrefab;
    public GameObject criticalFXPrefab;

    public float groundTiming = 0.8f;
    /// <summary>
    /// Spacing on the animation timeline between consecutive area hits (see Use).
    /// </summary>
    public float eachTiming = 0.2f;

    /// <summary>
    /// Radius passed to MapUtil.GetCircleListByDistance around the landing cell.
    /// </summary>
    public int aroundDistance = 2;

    // TEMP
    int hurtIdx = 0;

    List<DictSO> defArgList;

    List<GameObject> hitFXObjList = new List<GameObject>();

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
            log("[ActionData_AroundAttack] : get dict error");
            return false;
        }
        if (!isInRange(fromMap, nextMap)) return false;

        middleMap = getMiddleMap(fromMap, nextMap);
        ChessObj middleChess = middleMap != null ? middleMap.chess : null;
        bool isMiddleEnemy = this.isEnemy(user, middleChess);

        // The action is refused only when the jumped piece is not an enemy and no area target
        // exists.
        if (!isMiddleEnemy && getAroundDefArgList(user, fromMap, nextMap, aroundDistance).Count <= 0)
            return false;

        // A plain step with no between cell is accepted before canJump, which would reject it for
        // lacking a middle cell.
        if (middleMap == null) return true;
        if (!canJump(fromMap, nextMap)) return false;
        return true;
    }

    public override bool SetArgs(DictSO request)
    {
        return trySetBaseArgs(request);
    }

    public override void Use(DictSO request)
    {
        List<Vector2> middleMapVecList = MapUtil.GetBetweenList(fromMap.position, nextMap.position);
        MapObj middleMap = middleMapVecList.Count > 0 ? MapUtil.GetMapByVec2(middleMapVecList[0]) : null;

        if (middleMap != null && middleMap.chess != null)
        {
            DictSO def = middleMap.chess.GetArgs();
            request.Add("defArgs", def);
        }

        defArgList = getAroundDefArgList(user, fromMap, nextMap, aroundDistance);
        hurtIdx = 0;
        request.Add("defArgList", defArgList);
        log("[ActionData_AroundAttack] : set defArgList, count: " + defArgList.Count);

        request_temp = request;

        emitFocusLineFX();
        for (int i = 0; i < defArgList.Count; i++)
        {
            // For example, with groundTiming 0.8 and eachTiming 0.2: i=0 gives 0.8, i=1 gives 1.0,
            // and i=2 gives 1.2, clamped to 1.0. From the second hit onward, every hit shares the
            // final time.
            float _timing = Mathf.Clamp01(groundTiming + eachTiming * i);
            user.AnimComp_AddTimeListener(new TimeListener(_timing, ExtraDamageOnTime));
            log("[ActionData_AroundAttack] : set target : " + defArgList[i]["owner"] + " use on " + _timing);

        }

        addJumpCount(1);
        // A critical happens only when more than one area target was found. criticalFXPrefab then
        // needs to be assigned.
        if (defArgList.Count > 1)
        {
            GameObject fxObj = Instantiate(criticalFXPrefab);
            critical(fxObj);
        }

    }

    public void ExtraDamageOnTime()
    {
        DictSO def;
        ChessObj defSide;

        try
        {
            def = this.defArgList[hurtIdx];
            defSide = (ChessObj)def["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_AroundAttack] : get def side error");
            return;
        }


        if (this.hitFXPrefab != null)
        {
            GameObject fxObj = Instantiate(hitFXPrefab);
            fxObj.transform.position = defSide.gameObject.transform.position;
        }

        // The wave spawns only on the first hit, at the user's model position rather than at the
        // target.
        if (hurtIdx < 1 && this.waveFXPrefab != null)
        {
            GameObject fxObj = Instantiate(waveFXPrefab);
            fxObj.transform.position = this.user.model.gameObject.transform.position;
        }

        defSide.Hurt(request_temp);

        // The index advances only after a successful hit. A failed lookup returns early and leaves
        // it unchanged.
        hurtIdx++;

    }

    // FUNCS
    private List<DictSO> getAroundDefArgList(CharacterObj user, MapObj fromMap, MapObj toMap, int aroundDistance)
    {
        // Collects enemy characters that are not on the "system" team from the cells MapUtil lists
        // around the landing cell, skipping missing and empty cells.
        List<DictSO> defArgList = new List<DictSO>();

        List<Vector2> circleMapList = MapUtil.GetCircleListByDistance(toMap.position, aroundDistance);
        log("[ActionData_AroundAttack] : circleMapList has " + circleMapList.Count);

        foreach (Vector2 vec in circleMapList)
        {
            MapObj eachTargetMap = MapUtil.GetMapByVec2(vec);

            log("[ActionData_AroundAttack] : check eachTargetMap(" + eachTargetMap + ")");
            if (eachTargetMap == null) continue;
            if (eachTargetMap.chess == null) continue;

            if (!this.isEnemy(user, eachTargetMap.chess)) continue;
            if (!this.isCharacter(eachTargetMap.chess)) continue;

            defArgList.Add(((CharacterObj)eachTargetMap.chess).GetArgs());
            log("[ActionData_AroundAttack] : catch (" + eachTargetMap.chess + ")");

        }
        return defArgList;
    }
}
