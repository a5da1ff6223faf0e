using UnityEngine;

/// <summary>
/// AI端口狀態
/// NOTHING(無),
/// SETTING(設定中),
/// ACTING,(行動中)
/// </summary>
public enum AIUnitStatus {
    /// <summary>
    /// NOTHING is the default value when this enum is not set.
    /// </summary>
    NOTHING,
    SETTING,
    ACTING,
}
