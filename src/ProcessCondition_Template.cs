/*
 * A ProcessCondition whose CheckIfComplete calls complete whenever isListening is set. Its begin,
 * pause, resume, end and reset hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 處理條件相關類別 : 適用條件物件
/// </summary>
public class ProcessCondition_Template : ProcessCondition {
    //========================== Method =========================
    public override void CheckIfComplete() {
        if (isListening) complete();
    }
    protected override void _begin() {
    }
    protected override void _pause() {
    }
    protected override void _resume() {
    }
    protected override void _end() {
    }
    protected override void _reset() {
    }
}
