using UnityEngine;

/// <summary>
/// AI指令端口狀態
/// NOTHING       = 無
/// SETTING       = 設定中
/// ACTING        = 行動中
/// FINISH        = 行動完成
/// </summary>
public enum AIDirectStatus {
    /// <summary>
    /// NOTHING is the default value when this enum is not set.
    /// </summary>
    NOTHING,
    SETTING,
    ACTING,
    FINISH,
}
