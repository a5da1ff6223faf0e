/*
 * Spawns characters into a team. Members parsed from JSON, plus any index-paired memberIDList and
 * prefabNameList entries, fill iDPrefabDict. Begin then fetches or creates the team named teamName
 * and reuses a CharacterObj for each ID from CharacterManager, with optional override args. Each
 * character is linked to the team in both directions, and every team except "system" gives it an
 * HP bar.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProcessEvent_CreateCharacter : ProcessEvent {

	// to init 
	public List<string> memberIDList = new List<string>();
	public List<string> prefabNameList = new List<string> ();

	private Dictionary<string, string> overrideArgsDict = new Dictionary <string, string>();


	// to create 
	public string teamName = "system";

	public Dictionary <string, string> iDPrefabDict = new Dictionary<string, string>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){

		// Only as many pairs as the shorter list are added. An ID already present makes Add throw,
		// which ends Begin before any character is created.
		int minCount = memberIDList.Count > prefabNameList.Count ? prefabNameList.Count : memberIDList.Count;
		for (int i = 0; i < minCount; i++) {
			iDPrefabDict.Add (memberIDList [i], prefabNameList [i]);
		}

		TeamObj tmpTeam = BattleDirector.GetInstance().GetTeamManager().GetOrCreateTeam(teamName);


		foreach (KeyValuePair<string,string> kp  in iDPrefabDict)  
		{  
			string tmpID = kp.Key;
			string tmpPrefabName = kp.Value;

			// created
			DictSO tmpOverrideArgs = null;
			try{
				// A missing override entry throws and is caught, so tmpOverrideArgs stays null.
				string tmpOverrideArgsJson = overrideArgsDict[tmpID];

				tmpOverrideArgs = DictSO.Json(tmpOverrideArgsJson);

			}catch (System.Exception e){

			}


			CharacterObj tmpChar = CharacterManager.GetInstance().ReUse(tmpID, tmpPrefabName, tmpOverrideArgs);
			tmpChar.SetTeam (tmpTeam);

			tmpTeam.AddChess(tmpChar);

			// add hp ui
			if (teamName != "system") {
				BattleDirector.GetInstance().GetUIManager().ReUseHPBar(tmpChar);
			}
		}

	}


	public override void End(){
		

	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("teamName")){
			tryInitTeamName(dictParam);
		}

		if(dictParam.ContainsKey("members")){
			tryInitMembers(dictParam);
		}
	}


	// init attr::
	private void tryInitTeamName(DictSO data){
		try
		{
			teamName = data["teamName"].ToString();
		}
		catch(System.Exception we)
		{

		}
	}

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

				// overrideDict is optional: if reading it fails, the inner catch skips it and the
				// member keeps only its prefab name.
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
