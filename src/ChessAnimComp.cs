/*
 * Drives a piece's Animator and a list of callbacks keyed to normalized animation time. Play turns
 * rotateRoot toward a target on the horizontal plane, starts a state and sets isAniming. Each
 * Update, CheckTiming reads the current normalized time, ends the animation once it reaches 1, and
 * fires and removes every listener whose time has been reached. While an animation plays, the card
 * model is parented under the actor; Stop puts it back under its saved parent and rotation. A
 * finished DEAD state does not return to IDLE until the chess raises onDead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChessAnimComp : MonoBehaviour
{
    protected bool isDebug;

    /// <summary>
    /// Set by Play and cleared by Stop. Listeners fire only while it is true.
    /// </summary>
    public bool isAniming; 
    public CharacterObj chess;
    public GameObject rotateRoot;
    public GameObject actor;
    public GameObject cardModel;
    /// <summary>
    /// Re-sorted with List.Sort on every add, using TimeListener's default comparison.
    /// </summary>
    public List<TimeListener> timeListenerList = new List<TimeListener>();
    private Animator _actorAnimator;

    /// <summary>
    /// The card model's parent and rotation, saved before reparenting and restored on unparenting.
    /// </summary>
    private Transform orinParent;
    private Quaternion orinRotation;

    protected void log(object log) {
        if (isDebug) {
            Debug.Log(log);
        }
    }

    /// <summary>
    /// Cached on first use. It may be null when the actor has no Animator, and every caller checks
    /// for that.
    /// </summary>
    public Animator actorAnimator
    {
        get
        {
            if (_actorAnimator != null)
            {
                return _actorAnimator;
            }
            _actorAnimator = actor.GetComponent<Animator>();
            return _actorAnimator;
        }
    }


    private void Awake()
    {

    }

    private void Update()
    {
        CheckTiming();
    }

    /// <summary>
    /// cardModel is always the chess model. The actor defaults to that model, and rotateRoot
    /// defaults to this object. IDLE starts at a random normalized time so that pieces do not
    /// animate in step.
    /// </summary>
    public void Init(CharacterObj chess)
    {
        this.chess = chess;
        cardModel = chess.model;

        if (actor == null)
        {
            actor = chess.model;
        }

        if (rotateRoot == null)
        {
            rotateRoot = this.gameObject;
        }

        parentCardAndActor();
        if (actorAnimator != null)
        {
            actorAnimator.Play("IDLE", -1, UnityEngine.Random.Range(0.0f, 1.0f));
            actorAnimator.Update(Time.deltaTime);
        }
    }

    public void Play(string moveType, Vector3 lookAt)
    {
        // Stop runs first to reset to IDLE and unparent the card. The target's y is then set to
        // the root's height, so the turn is yaw only. For example, a root at y 0 and a target of
        // (3,2,4) look at (3,0,4).
        Stop();
        lookAt.y = rotateRoot.transform.position.y;
        rotateRoot.transform.LookAt(lookAt);
        log("[ChessAnimComp] : lookAt : " +lookAt);
        Play(moveType);

    }

    public void Play(string moveType)
    {
        parentCardAndActor();
        if (actorAnimator != null)
        {
            actorAnimator.Play(moveType);
            actorAnimator.Update(Time.deltaTime);
        }
        // isAniming is set even without an Animator. CheckTiming then treats the time as 1, so
        // every listener fires on the next Update.
        isAniming = true;
    }
    public void Stop()
    {
        isAniming = false;
        if (actorAnimator != null)
        {
            actorAnimator.Play("IDLE");
            actorAnimator.Update(Time.deltaTime);
        }

        unparentCardAndActor();

    }

    public void AddTimeListener(TimeListener listener)
    {
        timeListenerList.Add(listener);
        SortListener();
    }

    public void RemoveTimeListener(TimeListener listener)
    {
        timeListenerList.Remove(listener);
    }

    public void SortListener()
    {
        timeListenerList.Sort();
    }

    /// <summary>
    /// アニメーションのとある時間で到達したら実行するlistenerが走る処理
    /// </summary>
    public void CheckTiming()
    {
        if (chess == null)
        {
            return;
        }
        if (!isAniming)
        {
            return;
        }

        float normalizedTime;
        if (actorAnimator != null)
        {
            // This is the time of the current state on layer 0. Looping states can go past 1.
            normalizedTime = actorAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }
        else {
            normalizedTime = 1.0f;
        }

        if (normalizedTime >= 1.0f)
        {
            // The animation is ended before the listeners run. Stop clears isAniming, but the
            // listeners in this pass are still checked against the time read above.
            OnSingleAnimEnd();
        }

        // The loop runs over a snapshot, so callbacks may add or remove listeners.
        // removeTargetArray keeps the same indexes, and slots for unfired listeners stay null;
        // List.Remove(null) simply finds nothing. For example, with listeners at 0.5 and 1.0 and a
        // time of 0.6, only the first fires and is removed.
        var listenerArray = timeListenerList.ToArray();
        var removeTargetArray = new TimeListener[timeListenerList.Count];

        log("=====================================");
        for (int i = 0; i < listenerArray.Length; i++)
        {
            var listener = listenerArray[i];
            log(listener.time);

            if (normalizedTime >= listener.time)
            {
                listener.Call();
                removeTargetArray[i] = listener;

            }
        }
        log("=====================================");
        //削除処理
        foreach (TimeListener item in removeTargetArray)
        {
            RemoveTimeListener(item);
        }
    }

    public void OnSingleAnimEnd()
    {
        // backToIDLE removes itself from onDead, so a deferred subscription runs only once.
        Action backToIDLE = null;

        log("[ChessAnimComp] : OnSingleAnimEnd");
        backToIDLE = () => {
            chess.onDead -= backToIDLE;
            Stop();
            if (actorAnimator != null)
            {
                parentCardAndActor();
                actorAnimator.Play("IDLE");
                actorAnimator.Update(Time.deltaTime);
            }

        };

        // After the DEAD state, returning to IDLE waits until the chess raises onDead, which
        // CharacterObj queues after the break effect. Any other state returns to IDLE at once.
        if (actorAnimator != null && actorAnimator.GetCurrentAnimatorStateInfo(0).IsName("DEAD"))
        {
            chess.onDead += backToIDLE;
        }
        else {
            backToIDLE.Invoke();

        }

    }

    //private method=========================================================================

    private void parentCardAndActor()
    {
        // This guard keeps repeated calls from overwriting the saved original parent and rotation.
        // Local x and z are zeroed, so the card sits centered on the actor.
        if (cardModel.transform.parent == actor.transform)
        { return; }
        orinParent = cardModel.transform.parent;
        orinRotation = cardModel.transform.rotation;
        cardModel.transform.SetParent(actor.transform);
        //Yはキャラクターの高さなので
        cardModel.transform.localPosition = new Vector3(0, cardModel.transform.localPosition.y, 0);
    }

    private void unparentCardAndActor()
    {
        cardModel.transform.localPosition = new Vector3(0, cardModel.transform.localPosition.y, 0);
        // worldPositionStays is false, so the zeroed local x and z and the kept y are reapplied
        // under the original parent.
        cardModel.transform.SetParent(orinParent, false);
        cardModel.transform.rotation = orinRotation;

    }
}
