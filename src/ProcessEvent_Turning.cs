/*
 * Plays the turn-change UI for the battle's current team, falling back to black and a default turn
 * text when the team has no UI_TeamData. When the UI raises onTurningFinish, onFinish reports to
 * the battle controller.
 */
using UnityEngine;

public class ProcessEvent_Turning : ProcessEvent {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		// create fx.

		BattleDirector tmpBattleDirector = BattleDirector.GetInstance();
		UI_Manager uiManager = tmpBattleDirector.GetUIManager();

		UI_TeamData tmpTeamData = tmpBattleDirector.GetBattleCtrl().turnTeam.UI_Info;
		if (tmpTeamData == null) {
			tmpTeamData = gameObject.AddComponent<UI_TeamData>();
			tmpTeamData.teamColor = Color.black;
			tmpTeamData.roundTurnText = "該方回合";
		}


		//finish callBack
		uiManager.onTurningFinish +=onFinish;
		uiManager.PlayTurning(tmpTeamData);
	}


	public override void End(){
	}

	public void onFinish(){
		BattleDirector.GetInstance().GetBattleCtrl().OnTurningFinish();
		UI_Manager uiManager = BattleDirector.GetInstance().GetUIManager();
		// Unsubscribing stops a later turn-change animation from calling this event again.
		uiManager.onTurningFinish -= onFinish;
	}
}
