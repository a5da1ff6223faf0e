/*
 * Provides the base for board actions a character performs toward a target cell, usually by
 * jumping over a middle cell. A caller is expected to ask CanUse with a request dictionary, then
 * call SetArgs to store the acting user, fromMap and nextMap and to scale power by the user's
 * "atk", then call Use. Subclasses implement Use by scheduling callbacks on the user's animation
 * timeline through TimeListener. The shared helpers check range by cell offset, enemy and
 * character status, and valid two-cell jumps, and they spawn effect objects. The fields user,
 * fromMap, nextMap and request_temp carry state from SetArgs and Use into those delayed callbacks,
 * and each new call overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionData : MonoBehaviour
{

    // ACTION DATA

    public string moveType;
    public string reactionType;

    /// <summary>
    /// Each trySetBaseArgs call multiplies the current value by "atk", and critical doubles it. The
    /// value is never reset here, so with atk 3 two SetArgs calls on one instance give 1 × 3 × 3 =
    /// 9.
    /// </summary>
    public float power = 1;
    public float costAp = 1;

    // DEBUG

    protected bool isDebug;

    // TEMP OBJ

    public event System.Action onUse = () => { };
    /// <summary>
    /// Set by trySetBaseArgs. It is the default acting character for isEnemy, emitFX,
    /// addTimeListener and the other helpers.
    /// </summary>
    public CharacterObj user;
    public MapObj fromMap;
    public MapObj nextMap;

    /// <summary>
    /// Allowed target offsets relative to the source cell. isInRange matches toMap.position -
    /// fromMap.position exactly against these entries.
    /// </summary>
    public List<Vector2> localRange;

    /// <summary>
    /// Keeps the request given to Use so that timed callbacks, which take no arguments, can read
    /// keys such as "defArgs" or "aimMap" later.
    /// </summary>
    public DictSO request_temp;

    // ===================================================


    protected void log (object msg)
    {
        if (isDebug) Debug.Log(msg);
    }

    // ===================================================

    public virtual bool CanUse(DictSO request)
    {
        // The base action refuses every request until a subclass overrides this.
        return false;
    }

    public virtual bool SetArgs(DictSO request)
    {
        return true;
    }

    public virtual void Use(DictSO request)
    {
    }


    public ActionData GetCopy()
    {
        // Instantiate clones the whole GameObject along with this component's field values, so the
        // copy starts with the same settings.
        GameObject gObj = Instantiate(gameObject);
        return gObj.GetComponent<ActionData>();
    }

    public void SomeOnTime()
    {
    }


    // ===================================================

    protected Boolean isInRange(MapObj fromMap, MapObj toMap)
    {
        if (toMap == null) return false;
        // Only a null target is rejected. For example, from (2,3) to (2,5) gives shift (0,2),
        // which is in range only if localRange lists (0,2).
        Vector2 shift = toMap.position - fromMap.position;
        return localRange.Contains(shift);
    }

    protected Boolean isEnemy(ChessObj target)
    {
        return isEnemy(null, target);
    }

    protected Boolean isEnemy(CharacterObj _user, ChessObj target)
    {
        // With no explicit user, this falls back to the field set by SetArgs. It returns false
        // when both are null.
        if (_user == null) _user = user;
        if (_user == null) return false;
        if (target == null) return false;
        if (target is CharacterObj == false) return false;
        // Enemy status comes only from whether the target's team id appears in the user's team
        // enemyTeamList. Targets that are not characters are never enemies.
        string teamID = (target as CharacterObj).team.id;
        return _user.team.enemyTeamList.Contains(teamID);
    }

    protected Boolean isCharacter(ChessObj target)
    {
        if (target is CharacterObj == false) return false;
        // Characters whose team id is "system" are not counted as characters.
        if ((target as CharacterObj).GetTeam().id == "system") return false;
        return true;
    }

    /// <summary>
    /// A jump is valid only when a between cell exists, the two cells are exactly 2 apart, a piece
    /// occupies the middle cell, and the landing cell is empty.
    /// </summary>
    protected Boolean canJump(MapObj fromMap, MapObj nextMap)
    {
        MapObj middleMap = getMiddleMap(fromMap, nextMap);
        if (middleMap == null) return false;

        if (MapUtil.GetDistance(fromMap.position, nextMap.position) != 2) return false;
        if (middleMap.chess == null)
        {
            log("[ActionData] : middleMap.chess is null"); return false;
        }
        if (nextMap.chess != null) return false;

        return true;
    }

    protected MapObj getMiddleMap(MapObj fromMap, MapObj nextMap)
    {
        List<Vector2> middleMapVecList = MapUtil.GetBetweenList(fromMap.position, nextMap.position);
        // Only the first between position is used. An empty list gives null, and callers treat
        // null as "no middle cell".
        if (middleMapVecList.Count == 0) return null;

        MapObj middleMap = MapUtil.GetMapByVec2(middleMapVecList[0]);
        return middleMap;
    }
    protected void addTimeListener(int i, System.Action callback)
    {
        user.AnimComp_AddTimeListener(new TimeListener(i, callback));
    }


    // ===================================================

    protected object GetVal(DictSO dict, string key)
    {
        try
        {
            return dict[key];
        }
        catch (Exception)
        {
            return null;
        }
    }

    protected Boolean trySetBaseArgs(DictSO request)
    {
        try
        {
            // The request needs "userArgs" holding "owner" and "atk", plus "fromMap" and "toMap".
            // If a lookup or cast fails, the method returns false, but any assignment made before
            // the failing step stays in place.
            DictSO userArgs = (DictSO)request["userArgs"];
            user = (CharacterObj)userArgs["owner"];
            fromMap = (MapObj)request["fromMap"];
            nextMap = (MapObj)request["toMap"];
            // "atk" must be a boxed float. A boxed int fails this cast after user, fromMap and
            // nextMap have already been assigned.
            power *= (float)userArgs["atk"];
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    // ==================================================

    protected GameObject emitFX(GameObject fxGObj, GameObject target, Vector3 offset = new Vector3(), Vector3 rotate = new Vector3())
    {
        if (fxGObj == null) return null;
        // The effect starts at the user's position and rotation. With a target, it is parented to
        // the target and copies the target's transform instead. The offset is then added to
        // localPosition, which is relative to the parent when one is set.
        Transform trans = user.gameObject.transform;

        GameObject fxObj = Instantiate(fxGObj);
        if (target != null)
        {
            trans = target.transform;
            fxObj.transform.SetParent(target.transform);
        }
        fxObj.transform.position = trans.position;
        fxObj.transform.rotation = trans.rotation;
        fxObj.transform.localPosition = fxObj.transform.localPosition + offset;
        fxObj.transform.Rotate(rotate);
        return fxObj;

    }

    protected void addJumpCount(int times)
    {
        if (user == null) return;
        int newJumpCount;
        // The first jump of a run creates the counter and registers a one-shot handler. When the
        // run-path module reports done, the handler removes itself and the counter, so the count
        // spans consecutive jumps within one run.
        if (!user.otherArgs.ContainsKey("jumpCount"))
        {
            user.otherArgs.Add("jumpCount", 0);
            System.Action onRunDone = null;
            onRunDone = () =>
            {
                BattleDirector.GetInstance().GetRunPathMod().onDone -= onRunDone;
                user.otherArgs.Remove("jumpCount");
            };
            BattleDirector.GetInstance().GetRunPathMod().onDone += onRunDone;
        }

        // The value is parsed through ToString, so any boxed number works. For example, a stored 2
        // plus times 1 gives 3.
        newJumpCount = int.Parse(user.otherArgs["jumpCount"].ToString()) + times;
        user.otherArgs["jumpCount"] = newJumpCount;
        // After 0.1 on the animation timeline, the combo UI shows the count captured now, not
        // whatever the counter holds later.
        user.AnimComp_AddTimeListener(new TimeListener(0.1f, () =>
        {
            BattleDirector battleDirector = BattleDirector.GetInstance();
            UI_Manager uiManager = battleDirector.GetUIManager();
            GameObject comboUIObj = uiManager.CreateUIObj("Prefab/UIFX/Panel_FX_Combo");
            FXObj_Combo comboFXObj = comboUIObj.GetComponent<FXObj_Combo>();
            comboFXObj.Emit(newJumpCount);
        }));
    }

    protected void critical(GameObject fx)
    {
        if (fx == null) return;
        critical(fx.GetComponent<FXObj_3DCharCutIn>());
    }

    protected void critical(FXObj_3DCharCutIn fx)
    {
        if (fx == null) return;
        // The animator is paused by setting its speed to 0, and the saved speed is restored when
        // the cut-in reports done. Power doubles immediately, not when the cut-in finishes.
        float orinSpeed = user.animComp.actorAnimator.speed;
        user.animComp.actorAnimator.speed = 0;
        fx.onDone += () =>
        {
            user.animComp.actorAnimator.speed = orinSpeed;
        };
        fx.Emit();
        this.power *= 2;
    }

    protected void emitFocusLineFX()
    {
        BattleDirector battleDirector = BattleDirector.GetInstance();
        UI_Manager uiManager = battleDirector.GetUIManager();
        GameObject fxUIObj = uiManager.CreateUIObj("Prefab/UIFX/Panel_FX_FocusLine");
        FXObj_FocusLine fxObj = fxUIObj.GetComponent<FXObj_FocusLine>();
        fxObj.Emit();
    }
}
