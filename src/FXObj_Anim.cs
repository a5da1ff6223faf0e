/*
 * Watches layer 0 of an Animator, taken from its own GameObject when none is set. Once
 * normalizedTime reaches 1, one full play, it raises onDone and destroys itself.
 */
using UnityEngine;

public class FXObj_Anim : MonoBehaviour
{
	public Animator animator;

    public event System.Action onDone=()=>{ };
	public void Update()
	{
		if (animator == null) {
			animator = gameObject.GetComponent<Animator> ();
		}
		if (animator == null) {
			return;
		}



		var state = animator.GetCurrentAnimatorStateInfo (0).normalizedTime;

		if (state >= 1) {
            onDone();
			Destroy (gameObject);

		}
	}
		
}
