using UnityEngine;
/// <summary>
/// 加BUFF對象
/// ENEMY         = 敵人
/// FRIEND,       = 友軍
/// BOTH          = 兩者
/// </summary>
public enum AddBuffTarget{
    /// <summary>
    /// ENEMY is the default value when this enum is not set.
    /// </summary>
    ENEMY,
    FRIEND,
    BOTH,
}
