/*
 * A test MonoBehaviour that registers with InputCtrl on Start, under its GameObject name and
 * priority. It logs each key and value of every input it receives and always returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 輸入控制器
/// </summary>
public class Scene_InputCtrlTest_Listener : MonoBehaviour {
    public int priority = 1;
    public bool onInput(Dictionary<string , object> inputInfo) {
        foreach(KeyValuePair<string , object> kv in inputInfo) {
            Debug.Log(gameObject.name + " : " + kv);
        }
        return true;
    }
    void Start () {
        InputListener listener = new InputListener(this.priority, onInput);
        listener.name = this.gameObject.name;
        InputCtrl.instance.AddListener(listener);
    } 
    void Update () {
    }
}
