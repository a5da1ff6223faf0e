using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 輸入控制器 : reads the pointer each frame and hands a press ("down"), a hold ("drag") and a
/// release ("up") to its listeners, highest priority first, until one uses it.
/// </summary>
public class InputCtrl : MonoBehaviour {

    public static InputCtrl instance;

    public InputStatus status;

    private List<InputListener> listenerList = new List<InputListener>();

    void Awake() {
        instance = this;
    }

    void Update() {
        bool isDown = InputUtil.isInputDown();
        if (status == InputStatus.Press || status == InputStatus.Pushing) {
            status = isDown ? InputStatus.Pushing : InputStatus.Release;
        } else {
            status = isDown ? InputStatus.Press : InputStatus.Nothing;
        }

        string type;
        switch (status) {
            case InputStatus.Press:
                type = "down";
                break;
            case InputStatus.Pushing:
                type = "drag";
                break;
            case InputStatus.Release:
                type = "up";
                break;
            default:
                return;
        }

        DictSO data = new DictSO();
        data.Add("type", type);
        data.Add("inputCount", InputUtil.getInputCount());
        data.Add("pos", InputUtil.getInputPos());
        data.Add("hitObj", InputUtil.getHitObj());

        foreach (InputListener listener in listenerList.ToArray()) {
            if (listener.handler(data)) {
                break;
            }
        }
    }

    public void AddListener(InputListener listener) {
        // Kept in descending priority; a listener of equal priority goes after those already added.
        int index = listenerList.FindIndex(l => l.priority < listener.priority);
        listenerList.Insert(index < 0 ? listenerList.Count : index, listener);
    }
}
