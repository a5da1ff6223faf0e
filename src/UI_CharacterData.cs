using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色 HP 條 : shows its piece's hp and hpMax and follows the piece on screen.
/// </summary>
public class UI_CharacterData : MonoBehaviour {

    public CharacterObj chess;
    public Text hpText;
    public Vector3 offset = new Vector3(0, 0, -1);

    void Update() {
        if (chess == null) {
            return;
        }
        hpText.text = (int)chess.hp + "/" + (int)chess.hpMax;
        transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, chess.transform.position + offset);
    }
}
