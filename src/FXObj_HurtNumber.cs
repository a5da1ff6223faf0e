using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 傷害數字 : shows a number at a piece, drifts sideways by xSpeed each second, and goes after its
/// lifeTime.
/// </summary>
public class FXObj_HurtNumber : FXObj {

    public Text text;

    private Vector3 worldPos;
    private float xSpeed;

    new void Update() {
        worldPos += new Vector3(xSpeed, 0, 0) * Time.deltaTime;
        follow();
        base.Update();
    }

    public void Emit(string str, Vector3 worldPos, float xSpeed) {
        Emit(str, text.color, worldPos, xSpeed);
    }

    public void Emit(string str, Color color, Vector3 worldPos, float xSpeed) {
        this.worldPos = worldPos;
        this.xSpeed = xSpeed;
        text.color = color;
        text.text = str;
        follow();
    }

    private void follow() {
        transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPos);
    }
}
