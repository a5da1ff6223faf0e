/*
 * A process node that starts the flow by itself. Unity calls Start, which begins every next node
 * and then marks this node COMPLETE. The next nodes come from JSON, either as IDs looked up in
 * ProcessManager or as full node descriptions that are created and parented under this GameObject.
 * Both paths append to one list, so InitByJson has to run before Start for those nodes to be
 * begun.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
//========================== Class ===========================
/// <summary>
/// 自動開始節點
/// </summary>
public class ProcessNode_AutoStart : ProcessNode {
    //============================ Unity ==============================
    void Start () {
        Begin();
    }
    void Update () {
        
    }
    public override void Begin() {
        foreach(ProcessNode n in nextNodeList) {
            n.Begin();
        }
        // End does nothing, so the node keeps COMPLETE after starting its successors.
        status = ProcessStatus.COMPLETE;
    }
    public override void End() {    
    }
    public override void InitByJson(string param) {
        DictSO data = DictSO.Json(param);
        if (data.ContainsKey("nextNodeIDList")) tryInitNextNodeIDList(data);
        if (data.ContainsKey("nextNodeList")) tryInitNextNodeList(data);
    }
    //============================ Local ==============================
    private void tryInitNextNodeIDList(DictSO data) {
        try {
            string nextNodeIDList = data["nextNodeIDList"].ToString();
            List<object> jsonList = DictSO.ListByJson(nextNodeIDList);
            foreach(object json in jsonList) {
                // IDs with no matching node are skipped silently.
                ProcessNode node = ProcessManager.instance.GetByID(json.ToString());
                if (node != null)
                    nextNodeList.Add(node);
            }
        } catch (Exception e) {
            // Nodes added before the failure stay in nextNodeList.
            Debug.Log("[ProcessNode_AutoStart] : InitByJson nextNodeIDList error");
        }
    }
    private void tryInitNextNodeList(DictSO data) {
        try {
            string nextNodeList = data["nextNodeList"].ToString();
            List<object> jsonList = DictSO.ListByJson(nextNodeList);
            foreach(object json in jsonList) {
                DictSO obj = DictSO.Json(json.ToString());
                // Reading "node" makes an entry without that key throw, and the catch below then
                // abandons the remaining entries.
                string n = obj["node"].ToString();
                
                // The whole entry text is passed on, so the factory sees every field and not only
                // "node".
                ProcessNode node = ProcessManager.GetInstance().CreateNodeByJson(json.ToString());
                node.gameObject.transform.SetParent(this.gameObject.transform);
                this.nextNodeList.Add(node);
            }
        } catch (Exception e) {
            Debug.Log("[ProcessNode_AutoStart] : InitByJson nextNodeList error");
        }
    }    
}
