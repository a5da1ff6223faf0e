using System;

/// <summary>
/// A receiver of InputCtrl's input. The handler returns true when it used the input, which keeps it
/// from the listeners of lower priority.
/// </summary>
public class InputListener {
    public string name;
    public int priority;
    public Func<DictSO, bool> handler;

    public InputListener(int priority, Func<DictSO, bool> handler) {
        this.priority = priority;
        this.handler = handler;
    }
}
