/*
 * Counts lifeTime down each frame; at zero or below it raises onDone and destroys its GameObject.
 */
using UnityEngine;

public class FXObj : MonoBehaviour
{
	public float lifeTime = 1.0f;


    public event System.Action onDone = () => { };

    public void Update()
	{
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0) {
            onDone();
            Destroy (gameObject);
		}
	}

}
