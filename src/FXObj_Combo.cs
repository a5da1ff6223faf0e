using UnityEngine.UI;

/// <summary>
/// 連擊數 : shows the run's combo count, then goes after its lifeTime.
/// </summary>
public class FXObj_Combo : FXObj {

    public Text text;

    public void Emit(int count) {
        text.text = count + " Combo";
    }
}
