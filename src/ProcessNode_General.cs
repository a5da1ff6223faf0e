/*
 * A process node that runs while ACTIVE. Begin starts its events and conditions, and Unity's
 * per-frame Update checks whether every condition reports complete. When they all do, the node
 * becomes COMPLETE, ends itself if isCloseOnComplete is set, and begins each next node, which
 * moves the flow forward. End stops the same events and conditions and sets INACTIVE. InitByJson
 * builds events and conditions through ProcessFactory and parents them under this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 常規節點 : 對事件被動構成回流
/// </summary>
public class ProcessNode_General : ProcessNode {
    /// <summary>
    /// Decides whether meeting the conditions also calls End on this node before the next nodes
    /// begin.
    /// </summary>
    public bool isCloseOnComplete;//條件達成時：是否可被End
    //========================== Unity ==========================
    void Awake() {
    }
    void Start () {
    }
    void Update () {
        // This runs every frame. CheckIfComplete returns at once unless the node is ACTIVE.
        CheckIfComplete();
    }
    //========================== Method =========================
    public override void Begin() {
        // Status becomes ACTIVE before the children begin, so a condition that is already met is
        // picked up on the next Update.
        this.status = ProcessStatus.ACTIVE;
        foreach(ProcessEvent e in eventList) {
            e.Begin();
        }
        foreach(ProcessCondition c in conditionToNextList) {
            c.Begin();
        }
        // onProcessBegin fires last, after every event and condition has started.
        onProcessBegin();
    }
    public override void End() {
        this.status = ProcessStatus.INACTIVE;
        foreach(ProcessEvent e in eventList) {
            e.End();
        }
        foreach(ProcessCondition c in conditionToNextList) {
            c.End();
        }
        onProcessEnd();
    }
    public override void InitByJson(string param) {
        DictSO data = DictSO.Json(param);
        if (data.ContainsKey("eventList")) tryInitEventList(data);
        if (data.ContainsKey("conditionList")) tryInitConditionList(data);
        if (data.ContainsKey("isCloseOnComplete")) tryInitIsCloseOnComplete(data);
    }
    //====================== Local [Main] ======================
    public void CheckIfComplete() {
        // Because onConditionComplete moves the node out of ACTIVE, the next nodes are not begun
        // again on later frames.
        if (status != ProcessStatus.ACTIVE) return;
        // An empty condition list counts as met, so such a node completes on its first Update
        // after Begin.
        bool isComplete = true;
        foreach (ProcessCondition ce in conditionToNextList) {
            if (!ce.isComplete) {
                isComplete = false;
                break;
            }
        }
        if (isComplete) {
            onConditionComplete();
        }
    }
    private void onConditionComplete() {
        // Status is set to COMPLETE first. When isCloseOnComplete is set, End then overwrites it
        // with INACTIVE before the next nodes begin.
        this.status = ProcessStatus.COMPLETE;
        if (this.isCloseOnComplete) this.End();
        foreach (ProcessNode pn in nextNodeList) {
            pn.Begin();
        }
    }
    //=================== Local [InitByJson] ===================
    private void tryInitEventList(DictSO data) {
        try {
            string eventList = data["eventList"].ToString();
            List<object> jsonList = DictSO.ListByJson(eventList);
            foreach(object json in jsonList) {
                DictSO obj = DictSO.Json(json.ToString());
                // Reading "event" throws for an entry without that key. The catch then ends the
                // loop, and earlier events are kept.
                string e = obj["event"].ToString();
                
                ProcessEvent ev = ProcessFactory.CreateEventByJson(json.ToString());
                ev.gameObject.transform.SetParent(this.gameObject.transform);
                this.eventList.Add(ev);
            }
        } catch (Exception e) {
            Debug.Log("[ProcessNode_General] : InitByJson event error");
        }
    }
    private void tryInitConditionList(DictSO data) {
        try {
            string conditionList = data["conditionList"].ToString();
            List<object> jsonList = DictSO.ListByJson(conditionList);
            foreach(object json in jsonList) {
                DictSO obj = DictSO.Json(json.ToString());
                string e = obj["condition"].ToString();
                
                ProcessCondition condition = ProcessFactory.CreateConditionByJson(json.ToString());
                condition.gameObject.transform.SetParent(this.gameObject.transform);
                // Conditions go into conditionToNextList, the list that CheckIfComplete scans.
                this.conditionToNextList.Add(condition);
            }
        } catch (Exception e) {
            Debug.Log("[ProcessNode_General] : InitByJson condition error");
        }
    }
    private void tryInitIsCloseOnComplete(DictSO data) {
        try {
            string v = data["isCloseOnComplete"].ToString();
            if(v == "true")   isCloseOnComplete = true;
            else if(v == "false")   isCloseOnComplete = false;
        } catch (Exception e) {
            Debug.Log("[ProcessNode_General] : InitByJson isCloseOnComplete error");
        }
    }
    //=========================== Event =========================
    public event Action onProcessBegin = delegate {};
    public event Action onProcessEnd = delegate {};
    //========================== Members ========================
    public List<ProcessEvent> eventList = new List<ProcessEvent>();
    public List<ProcessCondition> conditionToNextList = new List<ProcessCondition>();
}
