/*
 * Plays a timed character cut-in. Awake hides the character and its camera, and Emit shows them
 * and creates a UI panel. After lifeTime seconds, Update raises onDone and plays the panel's OUT
 * animation. After a further outTime seconds, it destroys itself, the panel and the character.
 */
using UnityEngine;

public class FXObj_3DCharCutIn : MonoBehaviour
{
	public float lifeTime = 1.0f;
	public float outTime = 1.0f;

	public bool isStart = false;
	private bool isEnd = false;

	//UIの平面を用意する
	private GameObject planeGObj;

	public Camera camera;
	public GameObject charGObj;

    public event System.Action onDone = () => { };

    private Vector3 basePos = new Vector3(0.0f, -50.0f, 0.0f);

    public void Awake()
	{
		//非表示
		charGObj.SetActive (false);
		camera.gameObject.SetActive (false);

	}

	public void Update()
	{
		if (isStart == false) {
			return;
		}


		lifeTime -= Time.deltaTime;

		if (lifeTime > 0) {
			return;
		}

		// isEnd keeps onDone and the OUT animation from firing again on later frames while outTime
		// runs down.
		if (isEnd == false) {
			_onDone ();
			isEnd = true;
		}

		checkOutTimeAndDestroy();

	}

	public void Emit()
	{
		isStart = true;

		//表示
		charGObj.SetActive (true);
		camera.gameObject.SetActive (true);

		//表示用の子をつくる
		planeGObj = BattleDirector.GetInstance ().GetUIManager().CreateUIObj("Prefab/UIFX/Panel_FX_CutIn");
	}

	//出口
	private void checkOutTimeAndDestroy()
	{
		outTime -= Time.deltaTime;
		if (outTime <= 0) {

			Destroy (gameObject);
			Destroy (planeGObj);
			Destroy (charGObj);

		}


	}

	//処理完了
	private void _onDone()
	{
        onDone();
		var anim = planeGObj.GetComponent<Animator> ();
		if (anim != null) {
			anim.Play ("OUT");
		}
	}

}
