using UnityEngine;

public class ProcessEvent_DebugLog : ProcessEvent {

	public string message = "log";


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public override void Begin(){
		Debug.Log(message);
	}


	public override void End(){
	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		// The JSON key is "msg"; without it the log prints "log".
		if(dictParam.ContainsKey("msg")){
			message = dictParam["msg"].ToString();
		}
	}
}
