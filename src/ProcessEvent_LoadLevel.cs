using UnityEngine;

public class ProcessEvent_LoadLevel : ProcessEvent {

	public string levelName = "_reload";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		// load next scene immediately.
		try
		{
			// "_reload" reloads the current level, and any other name is loaded through LevelCtrl.
			if(levelName == "_reload")
				LevelCtrl.Reload();
			else
				LevelCtrl.Load(levelName);
		}
		catch(System.Exception we)
		{
			// If LevelCtrl throws, the loaded scene is reloaded by index.
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public override void End(){
		
	}

	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("levelName")){
			levelName = dictParam["levelName"].ToString();
		}
	}
}
