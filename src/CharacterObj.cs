/*
 * A piece that has hp, ap, attack, a list of actions and a list of buffs. It chooses the first
 * action that can be used, applies it, and plays the matching animation through ChessAnimComp.
 * Incoming actions damage it and show a floating number. Its events are not raised on the spot:
 * they go into eventQueue, and Update runs at most one queued event per frame. Death takes several
 * steps: the status becomes DEAD and the piece is lifted off the board, Dead waits for an
 * animation time listener at normalized time 1, the DEAD animation plays, and a second listener
 * spawns a break effect and queues onDead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterObj : ChessObj
{
    public TeamObj team;
    public float hp;
    public float hpMax;
    public float ap;
    public float apMax;
    public float atk;
    public List<BuffData> buffList;
    public GameObject model;
    public List<ActionData> actionList;
    public ChessAnimComp animComp;
    public ChessPathComp pathComp;
    public ChessInfoComp infoComp;
    public event Action onAction = () => { };
    public event Action<DictSO> onHurt = (DictSO a) => { };
    public event Action onDead = () => { };
    public event Action onMove = () => { };
    public event Action onDeactive = () => { };
    /// <summary>
    /// Holds deferred event calls, which Update drains one per frame. Three queued calls therefore
    /// take three frames.
    /// </summary>
    public Queue<Action> eventQueue = new Queue<Action>();

    /// <summary>
    /// Adds the anim and info components if none were assigned, initializes both, and hides the
    /// model until Active shows it.
    /// </summary>
    public void Awake()
    {
        if (animComp == null)
        {
            animComp = gameObject.AddComponent<ChessAnimComp>();
        }
        animComp.Init(this);


        if (infoComp == null)
        {
            infoComp = gameObject.AddComponent<ChessInfoComp>();
        }
        infoComp.Init(this);


        if (model != null)
        {
            model.SetActive(false);
        }
    }

    public void Update()
    {
        if (eventQueue.Count > 0)
        {
            var item = eventQueue.Dequeue();
            item.Invoke();
        }
    }
    public override void Action(DictSO request)
    {
        _action(request);
    }

    public override void Hurt(DictSO request)
    {
        _hurt(request);
    }

    public override void Dead()
    {
        _dead();
    }

    public override void MoveTo(Vector3 position)
    {
        if ((this.transform.position != position))
        {
            onMove();
        }
        this.transform.position = position;
    }

    /// <summary>
    /// Builds the same arguments as BoxObj, plus atk, so actions can read the attacker's power from
    /// userArgs.
    /// </summary>
    public override DictSO GetArgs()
    {
        var req = new DictSO();
        req.Add("owner", this);
        req.Add("hp", hp);
        req.Add("hpMax", hpMax);
        req.Add("atk", atk);

        foreach (var item in otherArgs)
        {
            req.Add(item.Key, item.Value);
        }

        foreachBuff("onGetArgs", req);

        return req;
    }

    public override void Active()
    {
        status = ChessStatus.IDLE;
        if (model != null)
        {
            model.SetActive(true);
        }
    }

    public override void Deactive()
    {
        status = ChessStatus.DEACTIVE;
        if (model != null)
        {
            model.SetActive(false);
        }
        // Delegates are immutable, so this queues the handlers that are subscribed right now.
        // Handlers added later do not run for this entry.
        eventQueue.Enqueue(onDeactive);
    }

    public void AnimComp_AddTimeListener(TimeListener listener)
    {
        animComp.AddTimeListener(listener);
    }

    public void AnimComp_Play(string moveType, Vector3 lookAt)
    {
        animComp.Play(moveType, lookAt);
    }
    /// <summary>
    /// Only hp is checked here. A piece with status DEAD but hp above zero still counts as alive.
    /// </summary>
    public bool IsAliveOnBoard()
    {
        return hp > 0;
    }
    public TeamObj GetTeam()
    {
        return team;
    }
    public void SetTeam(TeamObj team)
    {
        this.team = team;

        // The team color is applied only when an infoComp exists and the team has UI_Info. In that
        // case team must not be null.
        if ((infoComp != null) && (team.UI_Info != null))
        {
            infoComp.SetColor(team.UI_Info.teamColor);
        }
    }
    /// <summary>
    /// Maps each reachable map to the action that reaches it. For every action in list order, each
    /// localRange offset is added to fromMap.position. The first action to claim an offset keeps
    /// it, and offsets with no map are skipped. For example, with A covering (0,1),(1,0) and B
    /// covering (0,1),(0,2), offset (0,1) goes to A and (0,2) goes to B.
    /// </summary>
    public virtual Dictionary<MapObj, ActionData> GetMoveable(MapObj fromMap)
    {
        Dictionary<MapObj, ActionData> setDict = new Dictionary<MapObj, ActionData>();

        var mapKeys = new List<Vector2>();

        foreach (var action in actionList)
        {
            if (action == null) { continue; }
            foreach (var item in action.localRange)
            {
                if (mapKeys.Contains(item)) { continue; }
                var toMap = MapUtil.GetMapByVec2(item + fromMap.position);
                if (toMap == null) { continue; }

                setDict.Add(toMap, action);
                mapKeys.Add(item);
            }
        }

        return setDict;
    }
    public ActionData GetAction(DictSO request)
    {

        // If userArgs is missing, it is added to the caller's own request dictionary, so the
        // caller's request is changed.
        if (!request.ContainsKey("userArgs"))
        {
            request.Add("userArgs", GetArgs());
        }
        // Returns the first action in actionList order whose CanUse is true, or null if none can
        // be used.
        foreach (ActionData item in actionList)
        {
            var canUse = item.CanUse(request);
            log("[CharaterObj] : " + item.name +
                " is CanUse? :" + canUse);

            if (canUse)
            {
                return item;
            }
        }

        return null;
    }
    public virtual void AddBuff(BuffData buff)
    {
        // The buff is added and given its owner before OnAdd runs, so OnAdd sees both.
        buffList.Add(buff);
        buff.owner = this;
        buff.OnAdd();
    }
    public virtual void RemoveBuff(BuffData buff)
    {
        // OnRemove runs while the buff is still in the list. The buff's GameObject is then
        // destroyed.
        buff.OnRemove();
        buffList.Remove(buff);
        GameObject.Destroy(buff.gameObject);
    }
    public virtual void OverrideAttribute(DictSO dict)
    {
        if (dict == null)
        {
            return;
        }

        // Values are parsed from their string form, so ints, floats and numeric strings all work.
        // A value that is not numeric throws. hp set here is not clamped to hpMax.
        if (dict.ContainsKey("hp"))
        {
            hp = float.Parse(dict["hp"].ToString());
        }
        if (dict.ContainsKey("atk"))
        {
            atk = float.Parse(dict["atk"].ToString());
        }
    }
    public virtual void ResetAP()
    {
        ap = apMax;
    }
    /// <summary>
    /// A positive i damages the piece and a negative i heals it. The number shown is -i: i=5 shows
    /// "-5", and i=-3 shows a green "+3". The int overload of Random.Range gives a drift of -1 or
    /// 0. onHurt gets a null request.
    /// </summary>
    public virtual void HurtDirectly(int i)
    {
        hp -= i;
        emitHurtNumberFX(i * -1, UnityEngine.Random.Range(-1, 1));
        eventQueue.Enqueue(() =>
        {
            onHurt.Invoke(null);
        });
        if (hp <= 0)
        {

            // The piece is marked dead and lifted off the board at once; the Dead sequence waits
            // for an anim time listener at normalized time 1, or starts now on an idle piece.
            status = ChessStatus.DEAD;
            BattleDirector.GetInstance().GetBoardObj().PickUpChess(this);
            if (animComp.isAniming) AnimComp_AddTimeListener(new TimeListener(1f, () => { Dead(); }));
            else Dead();
        }
        else if (hp > hpMax)
        {
            // Healing is capped. For example, hp 9 with hpMax 10 and i=-3 gives 12, which is
            // clamped to 10.
            hp = hpMax;
        }
    }
    /// <summary>
    /// request["action"] must hold an ActionData. If CanUse is false, nothing happens. Otherwise
    /// "onAction" buffs run before action.Use, then the piece turns and plays the action's
    /// moveType, and onAction is queued.
    /// </summary>
    protected virtual void _action(DictSO request)
    {

        log("[CharaterObj] : Action");

        var action = (ActionData)request["action"];


        if (action.CanUse(request))
        {

            foreachBuff("onAction", request);

            action.Use(request);

            var lookAt = getLookAtOnAction(action);
            animComp.Play(action.moveType, lookAt);

            eventQueue.Enqueue(onAction);
        }

    }

    protected virtual void _hurt(DictSO request)
    {
        log("[CharaterObj] : Hurt");

        ActionData action;
        DictSO userArgs = null;
        try
        {
            // A missing or wrongly typed "action" or "userArgs" entry is logged and the method
            // returns, so no animation plays and hp does not change.
            action = (ActionData)request["action"];
            userArgs = (DictSO)request["userArgs"];
        }
        catch (Exception e)
        {
            log("[CharaterObj] : get request error");

            return;
        }

        //如果有效的情況，
        //hp減少定義行動的數值
        foreachBuff("onHurt", request);

        var lookAt = getLookAtOnHurt(action);
        // An empty reactionType falls back to the "HURT" animation state.
        var anim = action.reactionType == string.Empty ? "HURT" : action.reactionType;
        animComp.Play(anim, lookAt);

        // A negative power heals the piece, and the healed hp is clamped below.
        hp -= action.power;

        //可視化
        var attacker = action.user;
        var distanceToAttacker = attacker == null ? 0 : this.transform.position.x - attacker.transform.position.x;
        // The floating number drifts away from the attacker: +1 when this piece is to the
        // attacker's right on x, otherwise, and with no attacker, -1.
        var dis = distanceToAttacker > 0 ? 1 : -1;
        emitHurtNumberFX(action.power * -1, dis);

        eventQueue.Enqueue(() =>
        {
            onHurt.Invoke(request);
        });

        if (hp <= 0)
        {
            status = ChessStatus.DEAD;
            BattleDirector.GetInstance().GetBoardObj().PickUpChess(this);
            // The hurt animation was just started, so isAniming is true, and this listener calls
            // Dead once that animation reaches normalized time 1.
            AnimComp_AddTimeListener(new TimeListener(1f, () => { Dead(); }));
        }
        else if (hp > hpMax)
        {
            hp = hpMax;
        }
    }



    /// <summary>
    /// Plays "DEAD" without turning the piece. A listener at the end of that animation spawns the
    /// break effect at the model's position and queues onDead. Raising onDead is also what lets
    /// ChessAnimComp return to IDLE after the DEAD state.
    /// </summary>
    protected virtual void _dead()
    {
        log("[CharaterObj] : Dead");
        animComp.Play("DEAD");
        AnimComp_AddTimeListener(new TimeListener(1f, () =>
        {
            GameObject emitObj = (GameObject)Resources.Load("Prefab/Card/BreakCard");
            GameObject instance = Instantiate(emitObj);
            instance.transform.position = model.transform.position;

            eventQueue.Enqueue(onDead);
        }));

    }

    protected void foreachBuff(string timingTag, DictSO args)
    {
        // Buffs are called on a copy of the list, so a buff may add or remove buffs, including
        // itself, during the loop without breaking the enumeration.
        var cloneBuffList = new List<BuffData>();
        foreach (BuffData item in buffList)
        {
            cloneBuffList.Add(item);
        }
        foreach (BuffData item in cloneBuffList)
        {
            item.Buff(timingTag, args);
        }
    }
    //private mathed===============================

    private Vector3 getLookAtOnAction(ActionData action)
    {
        // The piece faces, in this order: the next map if the action moves it; the map of the
        // defender stored at defArgs.owner in request_temp; otherArgs["lookAt"]; and finally
        // fromMap. A failed lookup is swallowed and the next choice is tried.
        Vector3 lookAt;
        if (action.nextMap != action.fromMap)
        {
            lookAt = action.nextMap.gameObject.transform.position;
            return lookAt;
        }

        //如果沒有移動
        try
        {
            var defArgs = action.request_temp.GetVal<DictSO>("defArgs");
            var defChess = defArgs.GetVal<CharacterObj>("owner");
            if (defChess != null)
            {
                lookAt = defChess.map.transform.position;
                return lookAt;
            }

        }
        catch (Exception)
        {
        }

        try
        {
            lookAt = (Vector3)otherArgs["lookAt"];
            return lookAt;
        }
        catch (Exception)
        {
        }


        return action.fromMap.position;
    }
    private Vector3 getLookAtOnHurt(ActionData action)
    {
        Vector3 lookAt;
        // The piece faces the attacker's map when there is an attacker.
        var attacker = action.user;
        if (attacker != null)
        {
            lookAt = attacker.map.transform.position;
            return lookAt;
        }
        //沒有attacker的情況 看自己前方
        lookAt = action.fromMap.gameObject.transform.position;
        return lookAt;
    }
    private void emitHurtNumberFX(float hurtNumber, float xSpeed)
    {
        // A positive number is shown green with a "+" in front. Zero or a negative number is shown
        // as it is, for example -4 shows as "-4". A new FX panel is created through the UI manager
        // on each call.
        var numStr = hurtNumber.ToString();
        var bd = BattleDirector.GetInstance();
        UI_Manager uiM = bd.GetUIManager();

        GameObject panelObj = uiM.CreateUIObj("Prefab/UIFX/Panel_FX_HurtNumber");
        FXObj_HurtNumber hurtNumberFX = panelObj.GetComponent<FXObj_HurtNumber>();

        if (hurtNumber > 0)
        {
            hurtNumberFX.Emit("+" + numStr, Color.green, model.transform.position, xSpeed);
        }
        else
        {
            hurtNumberFX.Emit(numStr, model.transform.position, xSpeed);
        }
    }
}
