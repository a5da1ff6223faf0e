using UnityEngine;

public class ProcessEvent_TurningFinish : ProcessEvent {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){

		// Ends the turning step at once, with no banner played.
		BattleDirector.GetInstance().GetBattleCtrl().OnTurningFinish();
	}


	public override void End(){
	}
}
