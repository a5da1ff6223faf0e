/*
 * Spawns a UI effect prefab named by the JSON "fxName" key; Begin does nothing while fxName is
 * empty.
 */
using UnityEngine;

public class ProcessEvent_UIFX : ProcessEvent {


	public string fxName = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		// create fx.
		if (fxName == string.Empty) {
			return;
		}

		BattleDirector tmpBattleDirector = BattleDirector.GetInstance();
		UI_Manager tmpUIManager = tmpBattleDirector.GetUIManager();
		// For example, fxName "Win" loads Prefab/UIFX/Win.
		tmpUIManager.CreateUIObj ("Prefab/UIFX/"+fxName);
	}


	public override void End(){
	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("fxName")){
			fxName = dictParam["fxName"].ToString();
		}

	}
}
