using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 流程控制、條件節點狀態
/// INACTIVE : 初始值，或是動作完成、條件被作廢
/// ACTIVE : 節點開始時，於開始事件異動狀態
/// COMPLETE : 條件完成時，於End()前，於End()後
/// </summary>
public enum ProcessStatus {
    /// <summary>
    /// INACTIVE is the default value and the state End() leaves behind.
    /// </summary>
    INACTIVE,           // 無啟動
    ACTIVE,             // 啟動中
    COMPLETE,           // 完成
}
