using UnityEngine;

public class DrawPathMod : MonoBehaviour {
    public DrawPathStatus status;
    public BattleDirector battleDirector;
}
