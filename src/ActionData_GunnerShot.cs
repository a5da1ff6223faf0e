/*
 * Performs a two-phase shot. The first Use, made while the user's otherArgs has no "aimed" entry,
 * only aims: it stores the first enemy character within shotDistance of the user's cell, tints the
 * surrounding cells, and subscribes StopAim to the user's move and hurt events. A later Use fires:
 * it picks the aimed cell's character, or else the first enemy in the circle, stores that cell as
 * "aimMap", and schedules ShotOnTime for muzzle and bullet effects and DamageOnTime for the hit.
 * DamageOnTime ends the aim first, so the next use starts aiming again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionData_GunnerShot : ActionData
{
    // INPUT
    public GameObject hitFXPrefab;
    public GameObject shotFXPrefab;
    public GameObject bulletFXPrefab;

    public float timing = 0.4f;
    public float aimTiming = 0.3f;
    public float eachTiming = 0.05f;

    public int shotDistance = 4;

    /// <summary>
    /// Tint applied to every cell in the aim circle. It is registered with the user's id so StopAim
    /// can remove only this user's tints.
    /// </summary>
    public Color aimColor = new Color(0.6f, 0.1f, 0.1f);
    // TEMP
    int hurtIdx = 0;

    List<MapObj> aimMapList;

    GameObject bulletFXObj;

    // ===================================================

    public override bool CanUse(DictSO request)
    {
        MapObj fromMap = (MapObj)request["fromMap"];
        MapObj nextMap = (MapObj)request["toMap"];
        DictSO userArgs = (DictSO)request["userArgs"];
        CharacterObj user = (CharacterObj)userArgs["owner"];

        // Once aimed, firing is allowed with no range or enemy check.
        if (user.otherArgs.ContainsKey("aimed")) return true;

        if (!isInRange(fromMap, nextMap)) return false;

        bool hasEnemyInRange = false;
        // The enemy search is centred on fromMap, the user's own cell, not on the target cell.
        List<ChessObj> targetList = getCircleTargetList(fromMap, shotDistance);
        foreach (ChessObj each in targetList)
        {
            if (!isCharacter(each)) continue;
            if (!isEnemy(user, each)) continue;
            hasEnemyInRange = true;
            break;

        }
        if (!hasEnemyInRange) return false;

        return true;
    }

    public override bool SetArgs(DictSO request)
    {
        if (!trySetBaseArgs(request)) return false;
        // nextMap is overwritten with the source cell, so later code reading nextMap sees the
        // user's own cell.
        nextMap = (MapObj)request["fromMap"];
        return true;
    }

    public override void Use(DictSO request)
    {
        log("[ActionData_GunnerShot] : Use");
        // A first use only aims and returns without scheduling any damage.
        if (!user.otherArgs.ContainsKey("aimed"))
        {
            aimCircleMaps(request);
            return;
        }

        List<ChessObj> circleTargetList = getCircleTargetList(fromMap, shotDistance);
        CharacterObj aimTarget = null;

        MapObj aimMap = (MapObj)user.otherArgs["aimed"];
        if (aimMap.chess != null && aimMap.chess is CharacterObj)
        {
            aimTarget = (CharacterObj)aimMap.chess;
        }

        // If the aimed cell no longer holds a character, the first enemy character in the circle
        // is used. If there is none, aimMap stays the originally aimed cell.
        if (aimTarget == null)
        {
            foreach (ChessObj each in circleTargetList)
            {
                if (!(each is CharacterObj)) continue;
                CharacterObj eachCharacter = (CharacterObj)each;
                if (!isEnemy(user, eachCharacter)) continue;

                aimMap = eachCharacter.map;
                break;
            }
        }
        request["aimMap"] = aimMap;
        user.otherArgs["lookAt"] = aimMap.gameObject.transform.position;

        request_temp = request;

        emitFocusLineFX();
        user.AnimComp_AddTimeListener(new TimeListener(timing, ShotOnTime));
        // Damage timing does not depend on target distance. With timing 0.4, eachTiming 0.05 and
        // shotDistance 4, the shot fires at 0.4 and the damage at 0.6.
        user.AnimComp_AddTimeListener(new TimeListener(timing + eachTiming * shotDistance, DamageOnTime));
    }

    public void ShotOnTime()
    {
        MapObj aimMap;

        try
        {
            aimMap = (MapObj)request_temp["aimMap"];
        }
        catch (Exception)
        {
            log("[ActionData_GunnerShot] : get def side error");
            return;
        }

        GameObject shotFXObj = emitFX(shotFXPrefab, null);
        if (shotFXObj != null) shotFXObj.transform.LookAt(aimMap.gameObject.transform);

        bulletFXObj = emitFX(bulletFXPrefab, null);
        if (bulletFXObj != null) bulletFXObj.transform.LookAt(aimMap.gameObject.transform);

    }

    public void DamageOnTime()
    {
        // The aim is cleared before the "aimMap" lookup, so it ends even when that lookup fails.
        StopAim();
        DictSO def;
        MapObj aimMap;

        try
        {
            aimMap = (MapObj)request_temp["aimMap"];
        }
        catch (Exception)
        {
            log("[ActionData_GunnerShot] : get def side error");
            return;
        }

        // Removes the bullet spawned by ShotOnTime before the hit effect appears.
        Destroy(bulletFXObj);

        if (this.hitFXPrefab != null)
        {
            GameObject fxObj = Instantiate(hitFXPrefab);
            fxObj.transform.position = aimMap.gameObject.transform.position;
        }

        // Whatever piece occupies the cell now is hurt, with no enemy check at this point.
        if (aimMap.chess != null)
        {
            aimMap.chess.Hurt(request_temp);
            log("[ActionData_GunnerShot] : shot " + aimMap.chess);
        }

    }

    public void AimOnTime()
    {

    }

    public void AimAround(MapObj fromMap)
    {
        List<MapObj> circleMapList = getCircleMapList(fromMap, shotDistance);

        // Saves the tinted cells so StopAim can clear exactly these cells even after the user
        // moves.
        if (!user.otherArgs.ContainsKey("aimMapList")) user.otherArgs.Add("aimMapList", circleMapList);
        else user.otherArgs["aimMapList"] = circleMapList;

        string userID = user.id;
        foreach (MapObj each in circleMapList)
        {
            each.AddColorSet(aimColor, 2, userID);
        }
    }

    public void StopAim()
    {
        // Unsubscribes first so that a move or hurt ends the aim once. Removing a handler that was
        // never added has no effect.
        user.onMove -= StopAim;
        user.onHurt -= StopAimOnHurt;

        // Without a stored cell list this returns early and leaves "lookAt" and "aimed" in
        // otherArgs.
        if (!user.otherArgs.ContainsKey("aimMapList")) return;

        List<MapObj> mapList = (List<MapObj>)user.otherArgs["aimMapList"];
        string userID = user.id;
        foreach (MapObj each in mapList)
        {
            each.RemoveColorSetByUser(userID);
        }

        user.otherArgs.Remove("lookAt");
        user.otherArgs.Remove("aimed");
        user.otherArgs.Remove("aimMapList");
    }

    /// <summary>
    /// Adapter that matches the onHurt signature and ignores the request.
    /// </summary>
    public void StopAimOnHurt(DictSO request)
    {
        StopAim();
    }

    public void SetStopAimEvent()
    {
        user.onMove += StopAim;
        user.onHurt += StopAimOnHurt;
    }

    // FUNCS
    private List<ChessObj> getCircleTargetList(MapObj fromMap, int distance)
    {
        List<ChessObj> targetList = new List<ChessObj>();
        List<MapObj> circleMapList = getCircleMapList(fromMap, distance);

        foreach (MapObj each in circleMapList)
        {
            if (each.chess == null) continue;
            targetList.Add(each.chess);
        }

        return targetList;
    }

    private List<MapObj> getCircleMapList(MapObj fromMap, int distance)
    {
        List<MapObj> retMapList = new List<MapObj>();
        List<Vector2> circleMapList = MapUtil.GetCircleListByDistance(fromMap.position, distance);

        foreach (Vector2 vec in circleMapList)
        {
            MapObj checkMap = MapUtil.GetMapByVec2(vec);

            if (checkMap == null) continue;

            retMapList.Add(checkMap);
        }
        return retMapList;
    }
    private void aimCircleMaps(DictSO request)
    {
        // aim first one

        List<ChessObj> circleChessList = this.getCircleTargetList(this.fromMap, this.shotDistance);
        CharacterObj firstTarget = null;

        foreach (ChessObj each in circleChessList)
        {
            if (!(each is CharacterObj)) continue;
            CharacterObj eachCharacter = (CharacterObj)each;
            // Only the first enemy character in MapUtil's circle order is aimed at. Characters
            // that are not enemies are skipped.
            if (!isEnemy(user, eachCharacter)) continue;
            if (firstTarget == null)
            {
                firstTarget = eachCharacter;
                break;
            }
        }
        if (firstTarget == null)
        {
            log("[ActionData_GunnerShot] : aim nothing"); return;
        }

        // The aimed cell is stored rather than the character, so the fire step re-reads whatever
        // stands there later.
        user.otherArgs.Add("aimed", firstTarget.map);
        user.otherArgs.Add("lookAt", firstTarget.map.gameObject.transform.position);

        // The tint circle and the move and hurt subscriptions are set up only after a target was
        // found.
        AimAround(this.fromMap);
        SetStopAimEvent();
        request_temp = request;
        user.AnimComp_AddTimeListener(new TimeListener(aimTiming, AimOnTime));
    }
}
