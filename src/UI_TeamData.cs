using UnityEngine;

/// <summary>
/// 隊伍 UI 資料 : the colour and the turn text that the UI shows for a team.
/// </summary>
public class UI_TeamData : MonoBehaviour {
    public Color teamColor = Color.black;
    public string roundTurnText;
}
