using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 移動者端口狀態
/// IDLE          = 無
/// RUNNING       = 移動中
/// </summary>
public enum RunPathStatus {
    /// <summary>
    /// IDLE is the default value when this enum is not set.
    /// </summary>
    IDLE,
    RUNNING,
}
