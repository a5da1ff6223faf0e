using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色面板 狀態
/// </summary>
public enum UI_CharacterInfoStatus {
    /// <summary>
    /// OUT is the default value when this enum is not set.
    /// </summary>
    OUT,                //無顯示、 Alpha = 0
    FADE_IN,            //顯示動畫、 Alpha 0 -> 1
    IN,                 //顯示中、 Alpha = 1
    FADE_OUT,           //退出動畫、 Alpha 1 -> 0
    ERR,                //錯誤
}
