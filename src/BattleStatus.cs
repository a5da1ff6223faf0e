using UnityEngine;

/// <summary>
/// 戰鬥流程用途
/// INIT = 尚未初始化
/// TURNING = *抽卡開始
/// PLAY = 回合行動中（與控制者無關）
/// TURNEND,
/// FINISH,
/// PAUSE,
/// </summary>
public enum BattleStatus {
    /// <summary>
    /// INIT is the default value when this enum is not set.
    /// </summary>
    INIT,           //尚未初始化
    TURNING,        //抽卡開始
    PLAY,           //回合行動中（與控制者無關）
    TURNEND,
    FINISH,
    PAUSE,
}
