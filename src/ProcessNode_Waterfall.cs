/*
 * A process node that runs child nodes one after another by chaining them. Each node in nodeList
 * holds the following one in its nextNodeList, so beginning the first node leaves each node to
 * begin its successor. Add, Insert and Remove change nodeList and those links together. Nodes read
 * from JSON are created, parented under this GameObject and appended through Add. End stops every
 * child that is not already INACTIVE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 流程節點 : 瀑布流
/// </summary>
public class ProcessNode_Waterfall : ProcessNode {
    public bool isLastNodeBegin;
    public List<ProcessNode> nodeList = new List<ProcessNode>();
    //========================== Unity ==========================
    void Start () {
    }
    void Update () {
    }
    //========================== Method =========================
    public override void Begin() {
        // Only the first node is begun here. With an empty list nothing happens.
        if (nodeList.Count > 0)
            nodeList[0].Begin();
    }
    public override void End() {
        foreach (ProcessNode node in nodeList) {
            if (node.status != ProcessStatus.INACTIVE)
                node.End();
        }
    }
    public override void InitByJson(string param) {
        DictSO data = DictSO.Json(param);
        if (data.ContainsKey("nodeList")) tryInitNodeList(data);
    }
    //====================== Local [Main] ======================
    public void Add(ProcessNode node) {
        // The new node is linked from the current last node before it is appended, which keeps the
        // chain in list order.
        if (nodeList.Count > 0)
            nodeList[nodeList.Count - 1].nextNodeList.Add(node);
        nodeList.Add(node);
    }
    public void Insert(int idx,ProcessNode node) {
        // idx may equal Count, which appends. Any index outside 0 to Count is ignored.
        if ((idx < 0) | (idx > nodeList.Count)) return;
        // Example: inserting at 1 into [A,B] makes A point to the new node instead of B, and makes
        // the new node point to B.
        ProcessNode nodeF = idx == 0 ?                    null : nodeList[idx - 1];
        ProcessNode nodeT = idx == nodeList.Count ? null : nodeList[idx];
        if (nodeF != null) {
            nodeF.nextNodeList.Add(node);
            if (nodeT != null) 
                nodeF.nextNodeList.Remove(nodeT);
        }
        if (nodeT != null)
            node.nextNodeList.Add(nodeT);
        nodeList.Insert(idx,node);
    }
    public void Remove(ProcessNode node) {
        // A node that is not in the list gives index -1, which the range check ignores.
        Remove(nodeList.IndexOf(node));
    }
    public void Remove(int idx) {
        if ((idx < 0) | (idx >= nodeList.Count)) return;
        ProcessNode nodeR = nodeList[idx];
        // Example: removing B from [A,B,C] relinks A to C and drops B's link to C. Any other links
        // B holds remain.
        ProcessNode nodeP = idx == 0 ?                null : nodeList[idx - 1];
        ProcessNode nodeL = idx == nodeList.Count - 1 ? null : nodeList[idx + 1];
        if (nodeP != null) {
            nodeP.nextNodeList.Remove(nodeR);
            if (nodeL != null)
                nodeP.nextNodeList.Add(nodeL);
        }
        if (nodeL != null)
            nodeR.nextNodeList.Remove(nodeL);
        nodeList.RemoveAt(idx);
    }
    //=========================== Utill =========================
    private int clampIdx(int idx) {
        if (idx <= 0) idx = 0;
        if (idx >= nodeList.Count) idx = nodeList.Count;
        return idx;
    }
    //=================== Local [InitByJson] ===================
    private void tryInitNodeList(DictSO data) {
        try {
            string json_nodeList = data["nodeList"].ToString();
            List<object> jsonList = DictSO.ListByJson(json_nodeList);
            foreach(object json in jsonList) {
                DictSO obj = DictSO.Json(json.ToString());
                // An entry without "node" throws, and the catch skips the remaining entries. Nodes
                // added before that stay chained.
                string n = obj["node"].ToString();
                
                ProcessNode node = ProcessManager.GetInstance().CreateNodeByJson(json.ToString());
                node.gameObject.transform.SetParent(this.gameObject.transform);
                Add(node);
            }
        } catch (Exception e) {
            Debug.Log("[ProcessNode_Waterfall] : initByJson node error");
        }
    }
}
