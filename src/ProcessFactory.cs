using UnityEngine;

/// <summary>
/// Builds level script elements from JSON: the type named under "node", "event" or "condition" is
/// added to a new GameObject of that name, which then reads the same JSON.
/// </summary>
public class ProcessFactory {

    public static ProcessNode CreateNodeByJson(string json) {
        ProcessNode node = (ProcessNode)addByJson(json, "node");
        node.InitByJson(json);
        return node;
    }

    public static ProcessEvent CreateEventByJson(string json) {
        ProcessEvent ev = (ProcessEvent)addByJson(json, "event");
        ev.InitByJson(json);
        return ev;
    }

    public static ProcessCondition CreateConditionByJson(string json) {
        ProcessCondition condition = (ProcessCondition)addByJson(json, "condition");
        condition.InitByJson(json);
        return condition;
    }

    private static Component addByJson(string json, string key) {
        string typeName = DictSO.Json(json)[key].ToString();
        return new GameObject(typeName).AddComponent(System.Type.GetType(typeName));
    }
}
