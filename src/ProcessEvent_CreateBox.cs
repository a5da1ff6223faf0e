/*
 * Spawns box pieces. tryInitMembers reads a "members" object that maps each ID to a prefabName and
 * an optional overrideDict, storing them in iDPrefabDict and overrideArgsDict. Begin also pairs
 * memberIDList with prefabNameList by index. It then creates one box per dictionary entry through
 * ChessFactory.CreateBox, passing the parsed override args or null.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProcessEvent_CreateBox : ProcessEvent {

	// to init 
	public List<string> memberIDList = new List<string>();
	public List<string> prefabNameList = new List<string> ();

	private Dictionary<string, string> overrideArgsDict = new Dictionary <string, string>();


	// to create 
	public Dictionary <string, string> iDPrefabDict = new Dictionary<string, string>();

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){

		// Pairs only up to the shorter list; for example, 3 IDs and 2 prefab names add 2 entries.
		// An ID already present in iDPrefabDict makes Add throw.
		int minCount = memberIDList.Count > prefabNameList.Count ? prefabNameList.Count : memberIDList.Count;
		for (int i = 0; i < minCount; i++) {
			iDPrefabDict.Add (memberIDList [i], prefabNameList [i]);
		}


		foreach (KeyValuePair<string,string> kp  in iDPrefabDict)  
		{  
			string tmpID = kp.Key;
			string tmpPrefabName = kp.Value;

			// created
			DictSO tmpOverrideArgs = null;
			try{
				// An ID with no override entry throws KeyNotFoundException here. It is caught, so
				// the box is created with null override args.
				string tmpOverrideArgsJson = overrideArgsDict[tmpID];

				tmpOverrideArgs = DictSO.Json(tmpOverrideArgsJson);

			}catch (System.Exception e){

			}


			BoxObj tmpChar = ChessFactory.CreateBox(tmpID, tmpPrefabName, tmpOverrideArgs);
		}

	}


	public override void End(){
		

	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("members")){
			tryInitMembers(dictParam);
		}
	}


	// init attr::

	private void tryInitMembers(DictSO data){
		try
		{
			string members = data["members"].ToString();
			DictSO memberDict = DictSO.Json(members);


			// prefabName
			foreach(KeyValuePair<string,object> kv in memberDict)
			{
				string tmpID = kv.Key;
				DictSO prefabNameObj = DictSO.Json(kv.Value.ToString());
				string tmpPrefabName = prefabNameObj["prefabName"].ToString();

				iDPrefabDict.Add(tmpID, tmpPrefabName);

				try{
					string overrideArgs = prefabNameObj ["overrideDict"].ToString ();
					overrideArgsDict.Add (tmpID, overrideArgs);
				}catch (System.Exception e ) {
				}

			}

		}
		catch(System.Exception we)
		{

		}
	}

}
