/*
 * Drives a speech bubble placed on screen through the main camera. It follows followTarget plus
 * offset when one is set, or else the fixed point toPos plus offset. Nothing runs until Talk sets
 * the fade rate. After that it fades in each frame. After lifeTime seconds, or on an explicit
 * Destroy call, it fades out. At zero alpha it raises onDone and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;



//吹き出し
public class FXObj_ChatBuble : MonoBehaviour
{
	public float lifeTime=-1.0f;
	private float easeSpeed;
	public float easeTime = 0.5f;

	private bool isCallDestroy = false;

	public GameObject followTarget;

	public Vector3 toPos;

	public Vector3 offset;

	public Text txt;
	public Image bg;

	public CanvasGroup cgroup;

	public event System.Action onDone = () => { };

	private bool isStart = false;

	public void Update()
	{
		if (isStart == false) {
			return;
		}

		//座標の更新
		if (followTarget != null) {
			transform.position = RectTransformUtility.WorldToScreenPoint (Camera.main, followTarget.transform.position + offset);
		} else {
			transform.position = RectTransformUtility.WorldToScreenPoint (Camera.main, toPos + offset);	
		}

		if (isCallDestroy) {
			//徐々に消す
			cgroup.alpha -= easeSpeed * Time.deltaTime;
			if (cgroup.alpha <= 0) {
				_destroy ();
			}
			return;
		}

		//徐々に表示する
		cgroup.alpha += easeSpeed * Time.deltaTime;


		destroyOnTime ();
	}

	public void Talk()
	{
		// Alpha change per second: easeTime 0.5 gives 2 per second, so a full fade takes about
		// half a second.
		easeSpeed = 1.0f/easeTime;
		isStart = true;
	}

	public void SetLifeTime(float time)
	{
		lifeTime = time;
	}

	public void SetText(string text)
	{
		txt.text = text;
	}

	public void MoveTo(Vector3 toPos,Vector3 offset)
	{
		this.toPos = toPos;
		this.offset = offset;
	}

	public void SetTo(GameObject target, Vector3 offset)
	{
		this.followTarget = target;
		this.offset = offset;
	}

	public void Destroy()
	{
		isCallDestroy = true;
	}

	public void _destroy()
	{
        onDone();
		Destroy (gameObject);
	}


	private void destroyOnTime()
	{
		// A lifeTime of -1 means no time limit; the bubble stays until Destroy is called.
		if (lifeTime == -1.0f) {
			return;
		}

		lifeTime -= Time.deltaTime;

		if (lifeTime > 0) {
			return;
		}

		Destroy ();
	}


	private void holdSize()
	{
		if (txt == null) {
			return;
		}

		var size = (txt.transform as RectTransform).sizeDelta;
		size.x = txt.text.Length * ((txt.fontSize*txt.pixelsPerUnit)+0.5f);
		if (bg != null) {
			(bg.transform as RectTransform).sizeDelta = size;
		}
		(txt.transform as RectTransform).sizeDelta = size;

	}
}
