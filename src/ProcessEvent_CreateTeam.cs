/*
 * Sets up one battle team. InitByJson reads the name, color, turn text, enemy team names and an
 * optional AI director class name. Begin fetches or creates the team and attaches the AI director
 * component if one is named. It then adds a UI_TeamData carrying the color and turn text, and
 * finally registers the team with the battle controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcessEvent_CreateTeam : ProcessEvent {

	public string aiDirectorName;
	public string teamName = "_empty";
	public Color teamColor = Color.black;
	public string turningText = "該方回合";
	public List<string> enemyTeamList = new List<string>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public override void Begin(){
		TeamManager tmpTeamManager = BattleDirector.GetInstance().GetTeamManager();
		TeamObj tmpTeam = tmpTeamManager.GetOrCreateTeam (teamName);
		// The list reference is assigned, not copied, so later changes to enemyTeamList also show
		// up in the team.
		tmpTeam.enemyTeamList = enemyTeamList;

		// aiDirectorName stays null unless "aiDirector" was given, so teams without that key get
		// no director.
		if (aiDirectorName != null) {

			GameObject tmpAIDirector = new GameObject (aiDirectorName + "_"+teamName );
			tmpAIDirector.transform.SetParent( tmpTeam.gameObject.transform);

			// System.Type.GetType resolves the class name taken from JSON. The cast requires the
			// added component to be an AIDirectorObj.
			AIDirectorObj director = (AIDirectorObj)tmpAIDirector.AddComponent(System.Type.GetType(aiDirectorName) );

			director.team = tmpTeam;

			tmpTeam.aiDirector = director;
		}


		UI_TeamData UITeamData = tmpTeam.gameObject.AddComponent<UI_TeamData>();
		UITeamData.teamColor = teamColor;
		UITeamData.roundTurnText = turningText;
		tmpTeam.UI_Info = UITeamData;






		//add to battle
		BattleDirector.GetInstance().GetBattleCtrl().AddTeamToBattle(tmpTeam);
	}


	public override void End(){
		

	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		tryInitTeam(dictParam);

		if(dictParam.ContainsKey("enemyTeamList")){
			tryInitEnemyNameList(dictParam);
		}

		if(dictParam.ContainsKey("aiDirector")){
			tryInitAIDirector(dictParam);
		}


	}


	// init attr::

	private void tryInitTeam(DictSO data){
		// All four keys share one try. A missing or bad teamColor stops parsing before turningText
		// is read, although teamName is already set.
		try
		{
			teamName = data["teamName"].ToString();

			DictSO tmpColorString = DictSO.Json(data["teamColor"].ToString());
			teamColor = new Color( float.Parse(tmpColorString["r"].ToString()), float.Parse(tmpColorString["g"].ToString()), 
			                      float.Parse(tmpColorString["b"].ToString()), float.Parse(tmpColorString["a"].ToString()));
			
			turningText = data["turningText"].ToString();
		}
		catch(System.Exception we)
		{

		}
	}

	// init attr::

	private void tryInitEnemyNameList(DictSO data){
		try
		{
			string tmpJSONString = data["enemyTeamList"].ToString();
			List<object> enemyNameJSONlist = DictSO.ListByJson (tmpJSONString);

			foreach (object obj in enemyNameJSONlist) {
				enemyTeamList.Add (obj.ToString());

			}

		}
		catch(System.Exception we)
		{

		}
	}

	private void tryInitAIDirector(DictSO data){
		try
		{
			aiDirectorName = data["aiDirector"].ToString();
		}
		catch(System.Exception we)
		{

		}
	}


}
