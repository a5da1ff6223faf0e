using UnityEngine;

/// <summary>
/// 落下 : drops a piece onto the board from above, or hops it from one tile to another. Either way
/// the piece ends exactly on its tile and the effect goes.
/// </summary>
public class FXObj_JumpIn : MonoBehaviour {

    public float jumpTime = 0.3f;
    public float dropHeight = 5f;

    private GameObject piece;
    private Vector3 fromPos;
    private Vector3 toPos;
    private float height;
    private float delay;
    private float passTime;

    void Update() {
        if (piece == null) {
            return;
        }
        if (delay > 0) {
            delay -= Time.deltaTime;
            return;
        }
        passTime += Time.deltaTime;
        float t = Mathf.Clamp01(passTime / jumpTime);
        piece.transform.position = Vector3.Lerp(fromPos, toPos, t) + Vector3.up * (height * 4 * t * (1 - t));
        if (t >= 1) {
            piece.transform.position = toPos;
            piece = null;
            Destroy(gameObject);
        }
    }

    public void JumpIn(GameObject piece, Vector3 toPos) {
        JumpTo(piece, toPos + Vector3.up * dropHeight, toPos, 0f, 0f);
    }

    public void JumpTo(GameObject piece, Vector3 fromPos, Vector3 toPos, float height, float delay) {
        this.piece = piece;
        this.fromPos = fromPos;
        this.toPos = toPos;
        this.height = height;
        this.delay = delay;
        passTime = 0;
        piece.transform.position = fromPos;
    }
}
