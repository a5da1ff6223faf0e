/*
 * Stores a character's path as an ordered list of TangentData steps, each linking a previous map,
 * a target map and an optional action. The first step's map is the start and the last step's map
 * is the end. Lookups return null or -1 rather than throwing when an index or map is absent.
 * Rollback trims the path back to a chosen step, and Destroy removes the action GameObjects
 * attached to the steps.
 */
using UnityEngine;
using System.Collections.Generic;

/* 
 * 紀錄角色路徑(Tangent)
 */
public class PathData {

    // 路徑(多個Tangent)Tangent.cs
    public List<TangentData> tangentList = new List<TangentData>();


    // 建構子
    public PathData() {

    }

    // 刪除自己(行動格的GameObject)
    public void Destroy() {
        // Only the action GameObjects are destroyed; the tangent list itself is kept.
        foreach(TangentData tangent in tangentList) {
            if(tangent.action != null) {
                MonoBehaviour.Destroy(tangent.action.gameObject);
            }
        }
    }


    public void AddTangent(TangentData tang) {
        tangentList.Add(tang);
    }

    /**
     * 取得路徑數量
     * */
    public int GetCount() {
        return tangentList.Count;
    }

    /**
     * 取得最後一個路徑節點
     */
    public TangentData GetLastTangent() {
        // An empty list gives index -1, hence null.
        int index  = tangentList.Count-1;

        if(index < 0) {
            return null;
        }

        return tangentList[index];
    }

    /**
     * 取得 指定節點
     * */
    public TangentData GetTangentOfIndex(int index) {
        if(index >= tangentList.Count || index < 0) {
            return null;
        }
        return tangentList[index];
    }
        

    /**
     * 取得起始格
     */
    public MapObj GetStartMap() {
        if(tangentList.Count <= 0) {
            return null;
        }
        return tangentList[0].map;
    }
    public MapObj GetEndMap() {
        if(GetLastTangent() == null) {
            return null;
        }
        return GetLastTangent().map;
    }
    public MapObj GetMapOfIndex(int index) {
        TangentData tangent = GetTangentOfIndex(index);
        return tangent == null ? null : tangent.map;
    }

    public int GetIndexOfMap(MapObj map) {
        for(int i=0; i<tangentList.Count; i++) {
             // Returns the first matching step, so a map visited twice reports its earlier index.
             if(tangentList[i].map == map) {
                return i;
            }
        }
        return -1;
    }

    /***
     * 取得路徑中，該格出現幾次
     */
    public int GetContainTimes(MapObj containMap) {
        int total = 0;
        // Counts every step that targets the map, so revisits are included.
        foreach(TangentData tangent in tangentList) {
            if(tangent.map == containMap) {
                total++;
            }
        }
        return total;
    }

    /*
     * 回溯路徑
     */
    public void Rollback(int beforeIndex) {
        // Keeps steps 0 through beforeIndex: with 5 steps, beforeIndex 1 removes 3 and leaves 2.
        // beforeIndex -1 clears the list, and a value above Count-1 makes RemoveRange throw.
        tangentList.RemoveRange(beforeIndex+1, tangentList.Count-beforeIndex-1);
    }


    // --- 其他 ---
    public void DebugLogTangents() {
        for(int i=0; i<tangentList.Count; i++) {
            string world = string.Empty;
            // A step may hold a null map or action, and each is logged as null.
            if(tangentList[i].map != null) {
                Vector2 pos = tangentList[i].map.position;
                world = "(" + pos.x + "," + pos.y + ")";
            } else {
                world = "  null ";
            }
               

            if(tangentList[i].action != null) {
                Debug.Log("[TangentData] : no." + i +":  to "+world+" with "+tangentList[i].action.name);
            } else {
                Debug.Log("[TangentData] : no." + i +":  to "+world+" with null");
            }
        }
    }
}

/**
* 紀錄路徑(一個路徑節點)
* mapBefore => map 
*/
public class TangentData {

    public MapObj map;  // 目標
    public MapObj mapBefore;    // 起始格
    public ActionData action; // 動作

    // 建構子
    public TangentData(MapObj beforeMap, MapObj map, ActionData action) {
        try {
            this.mapBefore = beforeMap;
            this.map = map;
            this.action = action;
        }catch(System.Exception) {
        }
    }
}
