using UnityEngine;

/// <summary>
/// 集中線 : plays the focus lines, then goes after its lifeTime.
/// </summary>
public class FXObj_FocusLine : FXObj {

    public Animator animator;

    public void Emit() {
        animator.Play("EMIT");
    }
}
