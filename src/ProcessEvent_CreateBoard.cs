/*
 * Builds the battle board from a list of grid cells. InitByJson parses "mapList" (an array of [x,
 * y] integer pairs) and "offsetPos" and "offsetRotate" (three-number arrays) into fields. Begin
 * creates a board from mapList, registers it with BattleDirector, then shifts and rotates it by
 * the offsets. Each parser swallows its own errors, so a bad key leaves that field as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcessEvent_CreateBoard : ProcessEvent {

	public List<Vector2> mapList = new List<Vector2> ();

	public Vector3 offsetPos = Vector3.zero;
	public Vector3 offsetRotate = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public override void Begin(){
		

		BoardObj tmpBoard = BoardFactory.CreateBoardByList (mapList);

		BattleDirector.GetInstance ().InitBoardObj (tmpBoard);

		tmpBoard.gameObject.transform.position += offsetPos;
		// Rotate takes Euler angles in degrees, applied on top of the board's current rotation.
		tmpBoard.gameObject.transform.Rotate (offsetRotate);
	}



	public override void End(){
		

	}



	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("mapList")){
			tryInitMapList(dictParam);
		}

		if(dictParam.ContainsKey("offsetPos")){
			tryInitOffsetPos(dictParam);
		}

		if(dictParam.ContainsKey("offsetRotate")){
			tryInitOffsetRotate(dictParam);
		}
	}


	// init attr::

	private void tryInitMapList(DictSO data){
		try
		{
			string tmpJSONString = data["mapList"].ToString();
			List<object> mapListJSONlist = DictSO.ListByJson (tmpJSONString);

			// Cells are appended as they parse, so an error partway through keeps the pairs
			// already added. For example, [[0,0],[1,"a"]] leaves only (0,0). Numbers past the
			// second in a pair are ignored.
			foreach (object obj in mapListJSONlist) {
				List<object> pointListJSONlist = DictSO.ListByJson (obj.ToString ());
				int pointX = int.Parse (pointListJSONlist[0].ToString ());
				int pointY = int.Parse (pointListJSONlist[1].ToString ());

				mapList.Add (new Vector2 (pointX, pointY));

			}

		}
		catch(System.Exception we)
		{

		}
	}


	private void tryInitOffsetPos(DictSO data){
		try
		{
			string tmpJSONString = data["offsetPos"].ToString();
			List<object> vector3JSONlist = DictSO.ListByJson (tmpJSONString);

			float x = float.Parse (vector3JSONlist[0].ToString ());
			float y = float.Parse (vector3JSONlist[1].ToString ());
			float z = float.Parse (vector3JSONlist[2].ToString ());

			offsetPos = new Vector3 (x, y, z);

		}
		catch(System.Exception we)
		{
			
		}
	}

	private void tryInitOffsetRotate(DictSO data){
		try
		{
			string tmpJSONString = data["offsetRotate"].ToString();
			List<object> vector3JSONlist = DictSO.ListByJson (tmpJSONString);

			float x = float.Parse (vector3JSONlist[0].ToString ());
			float y = float.Parse (vector3JSONlist[1].ToString ());
			float z = float.Parse (vector3JSONlist[2].ToString ());

			offsetRotate = new Vector3 (x, y, z);

		}
		catch(System.Exception we)
		{

		}
	}





}
