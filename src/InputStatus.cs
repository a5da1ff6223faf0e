using UnityEngine;

/// <summary>
/// 輸入狀態
/// Nothing
/// Press
/// Release
/// Pushing
/// </summary>
public enum InputStatus {
    /// <summary>
    /// Nothing is the default value when this enum is not set.
    /// </summary>
    Nothing,
    Press,
    Release,
    Pushing,
}
