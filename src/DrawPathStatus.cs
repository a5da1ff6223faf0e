using UnityEngine;

/// <summary>
/// 畫筆端口狀態
/// NOTHING     = 無
/// RUNNING     = 畫筆移動中
/// ACTING      = 能力發現中
/// </summary>
public enum DrawPathStatus {
    /// <summary>
    /// NOTHING is the default value when this enum is not set.
    /// </summary>
    NOTHING,
    RUNNING,
    ACTING,
}
