using UnityEngine;
/// <summary>
/// 棋子物件用途
/// DEACTIVE:未被激活
/// IDLE:未攻擊或死亡
/// ACTING:攻擊中
/// DEAD:死亡
/// </summary>
public enum ChessStatus {
    /// <summary>
    /// DEACTIVE is the default value when this enum is not set.
    /// </summary>
    DEACTIVE,
    IDLE,
    ACTING,
    DEAD,
}
