using UnityEngine;

public class ProcessEvent_UIEnding : ProcessEvent {

	/// <summary>
	/// Stays null unless the JSON sets endingText, and is passed to PlayEnding as is.
	/// </summary>
	public string endingText;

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
		uiManager.PlayEnding(endingText);
	}


	public override void End(){
	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("endingText")){
			endingText = dictParam["endingText"].ToString();
		}

	}


}
