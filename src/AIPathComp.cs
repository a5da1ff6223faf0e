using UnityEngine;

public class AIPathComp : MonoBehaviour {
    public AIPathStatus status;

    public void FindPath(CharacterObj chess, MapObj targetMap, System.Action<object> callback) {
        callback(null);
    }
}
