using UnityEngine;

/// <summary>
/// AIP路徑狀態
/// NOTHING(無),
/// FINDING(遍歷中),
/// FOUND,(遍歷完成)
/// </summary>
public enum AIPathStatus {
    /// <summary>
    /// NOTHING is the default value when this enum is not set.
    /// </summary>
    NOTHING,
    FINDING,
    FOUND,
}
