/*
 * A board piece that has hit points but does nothing when asked to act. A damage request lowers hp
 * by the "atk" value in the request's userArgs and raises onHurt. When hp reaches zero or less,
 * the piece is marked dead, lifted off the board, spawns a break effect at its position and then
 * raises onDead. Buffs can change the argument dictionary through the "onGetArgs" timing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BoxObj : ChessObj
{
    public float hp;
    public float hpMax;
    public List<BuffData> buffList;
    public GameObject model;

    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action<DictSO> onHurt = (DictSO a) => { };
    public event Action onDead = () => { };
    public event Action onMove = () => { };

    public override void Action(DictSO request)
    {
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
        // onMove fires only when the position really changes, and it fires before the assignment,
        // so handlers still see the old position.
        if ((transform.position != position))
        {
            onMove();
        }
        transform.position = position;
    }

    /// <summary>
    /// Builds the piece's arguments in this order: owner, hp, hpMax, every otherArgs entry, and
    /// then any changes made by buffs through "onGetArgs".
    /// </summary>
    public override DictSO GetArgs()
    {
        var req = new DictSO();
        req.Add("owner", this);
        req.Add("hp", hp);
        req.Add("hpMax", hpMax);

        foreach (var item in otherArgs)
        {
            req.Add(item.Key, item.Value);
        }
        //Buff Hocker============
        foreachBuff("onGetArgs", req);
        //=======================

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
    }

    /// <summary>
    /// The damage comes from request["userArgs"]["atk"]. A missing key or a failed cast, including
    /// unboxing an "atk" that was not stored as a float, is logged and returns with hp unchanged.
    /// For example, hp 10 with atk 3 leaves 7, and atk 12 leaves -2, which kills the piece.
    /// </summary>
    protected virtual void _hurt(DictSO request)
    {
        log("[BoxObj] : Hurt");


        ActionData action;
        DictSO userArgs = null;
        float hurt = 0;
        try
        {
            action = (ActionData)request["action"];
            userArgs = (DictSO)request["userArgs"];
            hurt = (float)userArgs["atk"];
        }
        catch (Exception e)
        {
            log("[BoxObj] : get request error");

            return;
        }
        
        //ここからダメージ処理+効果処理
        hp -= hurt;
        onHurt.Invoke(request);

        // The status is set to DEAD and the piece is picked up from the board before Dead() runs,
        // so onDead handlers see a piece that is already off the board.
        if (hp <= 0)
        {
            status = ChessStatus.DEAD;
            BattleDirector.GetInstance().GetBoardObj().PickUpChess(this);
            Dead();
        }
    }

    protected virtual void _dead()
    {
        log("[BoxObj] : Dead");
        GameObject emitObj = (GameObject)Resources.Load("Prefab/Card/BreakCard");
        GameObject instance = Instantiate(emitObj);
        instance.transform.position = this.transform.position;

        onDead();


    }

    /// <summary>
    /// This loops over buffList directly, without a copy.
    /// </summary>
    protected void foreachBuff(string timingTag, DictSO args)
    {
        foreach (BuffData item in buffList)
        {
            item.Buff(timingTag, args);
        }
    }

}
