/*
 * MoveToTarget records where the object starts and where it should go. Update then slides it there
 * at an even pace and afterwards destroys the effect's own object.
 */
using UnityEngine;

/// <summary>
/// 滑動 : slides an object onto a target's position over moveTime, then goes.
/// </summary>
public class FXObj_Move : MonoBehaviour {

    public float moveTime = 0.2f;

    private GameObject obj;
    private Vector3 fromPos;
    private Vector3 toPos;
    private float passTime;

    void Update() {
        if (obj == null) {
            return;
        }
        passTime += Time.deltaTime;
        // Lerp clamps its fraction to 1, so the frame that passes moveTime puts the object exactly
        // on toPos.
        obj.transform.position = Vector3.Lerp(fromPos, toPos, passTime / moveTime);
        if (passTime >= moveTime) {
            obj = null;
            Destroy(gameObject);
        }
    }

    public void MoveToTarget(GameObject obj, GameObject target) {
        this.obj = obj;
        fromPos = obj.transform.position;
        // Read once, so later moves of the target are not followed.
        toPos = target.transform.position;
        passTime = 0;
    }
}
