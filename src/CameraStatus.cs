using UnityEngine;

/// <summary>
/// 鏡頭移動控制器用途
/// NOTHING       = 無
/// DRAG          = 拖動
/// BREAK         = 破
/// ZOOM          = 縮放
/// </summary>
public enum CameraStatus {
    /// <summary>
    /// NOTHING is the default value when this enum is not set.
    /// </summary>
    NOTHING,
    DRAG,
    BREAK,
    ZOOM,
}
