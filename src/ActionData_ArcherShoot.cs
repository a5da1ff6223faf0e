/*
 * Shoots along the jump direction. If the jumped piece is an enemy it takes the main hit, and
 * enemy characters on the line that MapUtil returns from the landing cell for overDistance take
 * extra hits. CanUse requires range plus either an enemy in the middle or at least one line
 * target. Use gathers the line targets into defArgList and schedules an opening effect,
 * DamageOnTime, and one ExtraDamageOnTime per target on the user's animation timeline. hurtIdx
 * walks defArgList as those callbacks fire, and every third jump in a run triggers a critical
 * cut-in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionData_ArcherShoot : ActionData
{
    // INPUT
    public GameObject hitFXPrefab;
    public GameObject arrowFXPrefab;
    public GameObject waveFXPrefab;
    public GameObject criticalFXPrefab;

    public float timing = 0.4f;
    /// <summary>
    /// Extra delay per cell of distance from the user for each line hit (see Use).
    /// </summary>
    public float eachTiming = 0.3f;

    /// <summary>
    /// Line length passed to MapUtil when collecting line targets beyond the landing cell.
    /// </summary>
    public int overDistance = 2;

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
            log("[ActionData_ArcherShoot] : get dict error");
            return false;
        }
        if (!isInRange(fromMap, nextMap)) return false;
        middleMap = getMiddleMap(fromMap, nextMap);
        ChessObj middleChess = middleMap != null ? middleMap.chess : null;
        bool isMiddleEnemy = this.isEnemy(user, middleChess);

        // The action is refused only when the jumped piece is not an enemy and no line target
        // exists.
        if (!isMiddleEnemy && getDirectionDefArgList(user, fromMap, nextMap, overDistance).Count <= 0)
            return false;

        // With no between cell the move is a plain step, so it is accepted here; canJump would
        // reject it because there is no middle cell.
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

        // "defArgs" is added only when a piece sits in the middle. DamageOnTime treats its absence
        // as having no jumped target.
        if (middleMap != null && middleMap.chess != null)
        {
            DictSO def = middleMap.chess.GetArgs();
            request.Add("defArgs", def);
        }

        defArgList = getDirectionDefArgList(user, fromMap, nextMap, overDistance);
        hurtIdx = 0;
        // The list is also placed in the request that later goes to each Hurt call.
        request.Add("defArgList", defArgList);
        log("[ActionData_ArcherShoot] : set defArgList, count: " + defArgList.Count);

        request_temp = request;
        user.AnimComp_AddTimeListener(new TimeListener(0.001f, () =>
       {
           if (this.waveFXPrefab != null)
           {
               GameObject waveFXObj = Instantiate(waveFXPrefab);
               waveFXObj.transform.position = user.gameObject.transform.position;
           }
           emitFocusLineFX();
       }));
        user.AnimComp_AddTimeListener(new TimeListener(timing, DamageOnTime));

        for (int i = 0; i < defArgList.Count; i++)
        {
            CharacterObj target = (CharacterObj)defArgList[i]["owner"];

            int distance = MapUtil.GetDistance(this.fromMap.position, target.map.position);
            // For example, with timing 0.4 and eachTiming 0.3, a target 1 cell away gives 0.4 +
            // 0.3 × 2 = 1.0, and a target 3 away gives 1.6, clamped to 1. So with the defaults
            // every extra hit lands at 1.
            float _timing = Mathf.Clamp01(timing + eachTiming * (distance + 1));
            // ExtraDamageOnTime does not know which listener fired; it takes defArgList[hurtIdx].
            // Hits are therefore applied in list order whatever their computed times.
            user.AnimComp_AddTimeListener(new TimeListener(_timing, ExtraDamageOnTime));
            log("[ActionData_ArcherShoot] : set target : " + defArgList[i]["owner"] + " use on " + _timing);

        }

        addJumpCount(1);
        int jumpCount = int.Parse(user.otherArgs["jumpCount"].ToString());
        // jumpCount is read right after this jump is added, so on the 3rd, 6th and later multiples
        // of 3 within a run, criticalFXPrefab is instantiated and needs to be assigned.
        if (jumpCount % 3 == 0)
        {
            GameObject fxObj = Instantiate(criticalFXPrefab);
            critical(fxObj);
        }

    }

    public void DamageOnTime()
    {
        DictSO def;
        ChessObj defSide;

        try
        {
            def = (DictSO)request_temp["defArgs"];
            defSide = (ChessObj)def["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_ArcherShoot] : get def side error");
            // No piece was jumped; the line targets still get the arrow.
            defSide = null;
        }

        // The arrow appears when there are line targets or the jumped piece is an enemy.
        // isEnemy(null) is false, so with no jumped piece the arrow depends only on line targets.
        if (this.defArgList.Count > 0 || this.isEnemy(defSide))
        {
            if (this.arrowFXPrefab != null)
            {
                GameObject fxObj = Instantiate(arrowFXPrefab);
                fxObj.transform.position = user.gameObject.transform.position;
                fxObj.transform.LookAt(this.nextMap.gameObject.transform);
            }
        }

        // Only an enemy jumped piece takes the main hit and its hit effect.
        if (!this.isEnemy(defSide)) return;

        if (this.hitFXPrefab != null)
        {
            GameObject fxObj = Instantiate(hitFXPrefab);
            fxObj.transform.position = defSide.gameObject.transform.position;
        }
        defSide.Hurt(request_temp);


    }
    public void ExtraDamageOnTime()
    {
        DictSO def;
        ChessObj defSide;

        try
        {
            // An index past the list or a missing "owner" is caught and logged, and then no damage
            // is dealt.
            def = this.defArgList[hurtIdx];
            defSide = (ChessObj)def["owner"];
        }
        catch (Exception)
        {
            log("[ActionData_ArcherShoot] : get def side error");
            return;
        }


        if (this.hitFXPrefab != null)
        {
            GameObject fxObj = Instantiate(hitFXPrefab);
            fxObj.transform.position = defSide.gameObject.transform.position;
        }
        defSide.Hurt(request_temp);

        // The index advances only after a successful hit, so the next callback takes the next
        // target.
        hurtIdx++;

    }

    // FUNCS
    private List<DictSO> getDirectionDefArgList(CharacterObj user, MapObj fromMap, MapObj toMap, int overDistance)
    {
        // Keeps only cells that exist, are occupied, hold an enemy, and hold a non-"system"
        // character, in the order MapUtil lists them.
        List<DictSO> defArgList = new List<DictSO>();
        Vector2 direction = MapUtil.GetDirection(fromMap.position, toMap.position);
        int directionInt = MapUtil.GetDirectionIntByVec2(direction);

        List<Vector2> lineMapList = MapUtil.GetLineListByDirectionDistance(toMap.position, directionInt, overDistance);
        log("[ActionData_ArcherShoot] : lineMapList has " + lineMapList.Count);

        foreach (Vector2 vec in lineMapList)
        {
            MapObj eachTargetMap = MapUtil.GetMapByVec2(vec);

            log("[ActionData_ArcherShoot] : check eachTargetMap(" + eachTargetMap + ")");
            if (eachTargetMap == null) continue;
            if (eachTargetMap.chess == null) continue;

            if (!this.isEnemy(user, eachTargetMap.chess)) continue;
            if (!this.isCharacter(eachTargetMap.chess)) continue;

            defArgList.Add(((CharacterObj)eachTargetMap.chess).GetArgs());
            log("[ActionData_ArcherShoot] : catch (" + eachTargetMap.chess + ")");

        }
        return defArgList;
    }
}
