/*
 * A string-keyed dictionary of loosely typed values that converts to and from JSON through
 * SimpleJson. The process nodes parse their JSON parameters into it and read fields from it by
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJson;
/// <summary>
/// Dictionary - ScriptableObject : 小改版字典，不需特別宣告，方便檢視，接口比較易用
/// </summary>
public class DictSO : Dictionary<string, object> {
    public T GetVal<T>(string key) {
        try {
            // A missing key throws KeyNotFoundException and a value that is not a T throws
            // InvalidCastException; both reach the caller.
            return (T)this[key];
        } catch (Exception e) {
            throw e;
        }
    }
    public void LogMembers() {
        foreach (KeyValuePair<string, object> kv in this) {
            Debug.Log(kv.Key + " : " + kv.Value);
        }
    }
    //Json
    public string ToJson() {
        try {
            return SimpleJson.SimpleJson.SerializeObject(this);
        } catch (Exception e) {
            // A serialization failure is logged and returned as null rather than thrown.
            Debug.Log("[DictSO] : ToJson Error");
            return null;
        }
    }
    public static DictSO Json(string json) {
        JsonObject json_dict = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);
        DictSO dict = new DictSO();
        foreach (var s in json_dict) {
            // Only top-level entries are copied. Nested objects and arrays stay as SimpleJson
            // values, so callers turn them back into text with ToString and parse that text again.
            dict.Add(s.Key, s.Value);
        }
        return dict;
    }
    public static List<object> ListByJson(string json) {
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(json);
    }
}
