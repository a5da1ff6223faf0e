/*
 * Scripted event that moves the battle camera. InitByJson reads an optional three-number array
 * under "moveToPos" into moveToPos. Begin passes that point to the camera object with SetOrinTo
 * and then calls ReturnPos on it.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProcessEvent_CameraMove : ProcessEvent {

	public Vector3 moveToPos = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public override void Begin(){
		BattleDirector.GetInstance().GetCameraMod().cameraObj.SetOrinTo(moveToPos);

		BattleDirector.GetInstance().GetCameraMod().cameraObj.ReturnPos();
	}


	public override void End(){

	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("moveToPos")){
			tryInitMoveToPos(dictParam);
		}
	}

	// init attr::
	private void tryInitMoveToPos(DictSO data){
		try
		{
			string tmpJSONString = data["moveToPos"].ToString();
			List<object> vector3JSONlist = DictSO.ListByJson (tmpJSONString);

			// Expects at least three entries. A short array or an unparsable number throws, and
			// the empty catch swallows it. moveToPos is assigned only after all three parse, so on
			// failure it keeps its previous value.
			float x = float.Parse (vector3JSONlist[0].ToString ());
			float y = float.Parse (vector3JSONlist[1].ToString ());
			float z = float.Parse (vector3JSONlist[2].ToString ());

			moveToPos = new Vector3 (x, y, z);

		}
		catch(System.Exception we)
		{
			
		}
	}


}
