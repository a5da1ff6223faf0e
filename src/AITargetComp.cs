using UnityEngine;

public class AITargetComp : MonoBehaviour {
    public MapObj GetTarget(AIUnitObj unit) {
        return null;
    }
}
