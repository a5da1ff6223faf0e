/*
 * Calls Unity SendMessage with message on targetGObj, or, if that is unset, on the object found by
 * targetName. Nothing happens when neither yields an object.
 */
using UnityEngine;

public class ProcessEvent_SendMessage : ProcessEvent {

	public GameObject targetGObj;
	public string targetName;
	public string message;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		GameObject tmpTarget = null;
		if (targetGObj != null) {
			tmpTarget = targetGObj;
		} else if (targetName != null) {
			tmpTarget = GameObject.Find(targetName);
		}

		if (tmpTarget == null) {
			return;
		}

		tmpTarget.SendMessage (message);

	}


	public override void End(){
		
	}
}
