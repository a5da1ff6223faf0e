/*
 * Abstract condition for the level script: Begin starts listening and clears any earlier
 * completion, End and Pause stop listening, and each calls a subclass hook. Subclasses report
 * completion through complete(), and BattleCtrl polls isComplete every frame to pick its ending.
 */
using UnityEngine;

/// <summary>
/// 處理條件 : a condition of a process node. While listening it checks itself every frame and
/// marks itself complete.
/// </summary>
public abstract class ProcessCondition : MonoBehaviour {
    public bool isListening;
    public bool isComplete;

    /// <summary>
    /// Runs whether or not isListening is set, so a subclass that should stay idle checks
    /// isListening itself.
    /// </summary>
    void Update() {
        CheckIfComplete();
    }

    protected void complete() {
        isComplete = true;
    }

    /// <summary>
    /// Clearing isComplete here means a condition that was already met has to complete again after
    /// it restarts.
    /// </summary>
    public void Begin() {
        isListening = true;
        isComplete = false;
        _begin();
    }

    public void End() {
        isListening = false;
        _end();
    }

    /// <summary>
    /// Unlike Begin and Reset, Pause and Resume leave isComplete as it is.
    /// </summary>
    public void Pause() {
        isListening = false;
        _pause();
    }

    public void Resume() {
        isListening = true;
        _resume();
    }

    public void Reset() {
        isComplete = false;
        _reset();
    }

    public abstract void CheckIfComplete();

    protected abstract void _begin();
    protected abstract void _end();
    protected abstract void _pause();
    protected abstract void _resume();
    protected abstract void _reset();

    public virtual void InitByJson(string param) {
    }
}
