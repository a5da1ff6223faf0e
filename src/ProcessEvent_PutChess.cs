/*
 * Places existing pieces on the board. InitByJson turns a "chessMapPairDict" object of ID to {x,
 * y} into two index-aligned lists. Begin finds each piece's GameObject by name and throws it to
 * its cell through the board.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProcessEvent_PutChess : ProcessEvent {

	// to init 
	public List<string> chessIDList = new List<string>();
	public List<Vector2> mapsPosList = new List<Vector2>();
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		// Walks both lists in step up to the shorter one. IDs with no matching GameObject in the
		// scene are skipped.
		int minCount = chessIDList.Count > mapsPosList.Count ? mapsPosList.Count : chessIDList.Count;
		for (int i = 0; i < minCount; i++) {

			GameObject targetGObj = GameObject.Find(chessIDList[i]);

			if(targetGObj == null)		continue;

			ChessObj chessObj = targetGObj.GetComponent<ChessObj>();

			BattleDirector.GetInstance().GetBoardObj().ThrowChessTo(chessObj, mapsPosList[i]);
		}

	}


	public override void End(){
		

	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("chessMapPairDict")){
			tryInitChessMapPairList (dictParam);
		}
	}


	// init attr::

	private void tryInitChessMapPairList(DictSO data){
		try
		{
			string tmpJSONString = data["chessMapPairDict"].ToString();
			DictSO chessMapPairObj = DictSO.Json(tmpJSONString);

			foreach(KeyValuePair<string,object> kv in chessMapPairObj)
			{
				string tmpKey = kv.Key;
				// A pair is added only after both coordinates parse, so the two lists stay the
				// same length. An error stops the loop but keeps the earlier pairs.
				DictSO tmpObj = DictSO.Json(kv.Value.ToString());

				Vector2 tmpV2 = new Vector2(float.Parse(tmpObj["x"].ToString()), float.Parse(tmpObj["y"].ToString()));


				chessIDList.Add(tmpKey);
				mapsPosList.Add(tmpV2);
			}
		}
		catch(System.Exception we)
		{
			Debug.Log ("[ProcessEvent_PutChess] : InitByJson chessMapPairDict error");
		}
	}



}
