/*
 * Shows a chat bubble over a board character. InitByJson fills characterID, msg and lifeTime from
 * "chessID", "message" and "lifeTime". Begin creates the bubble UI prefab, attaches it to the
 * character found on the board, sets its text and optional lifetime, and starts it talking. End
 * destroys the bubble held in chat, so End needs a prior Begin.
 */
using UnityEngine;


public class ProcessEvent_ChatBubleOnCharacter : ProcessEvent {

	// current show on.
	public FXObj_ChatBuble chat;
	public string characterID = string.Empty;
	public string msg = string.Empty;
	public float lifeTime = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Begin(){
		BattleDirector tmpBattleDirector = BattleDirector.GetInstance();
		UI_Manager tmpUIManager = tmpBattleDirector.GetUIManager();

		GameObject tmpUIFX = tmpUIManager.CreateUIObj("Prefab/UIFX/Panel_FX_ChatBuble");
		chat = tmpUIFX.GetComponent<FXObj_ChatBuble>();

		CharacterObj tmpTargetChar = (CharacterObj)BattleDirector.GetInstance ().GetBoardObj ().GetChessByID (characterID);
		chat.SetTo (tmpTargetChar.gameObject, new Vector3(0, 0, 2));

		chat.SetText (msg);

		// -1 is the unset marker; any other value, including 0, is passed on to the bubble.
		if (lifeTime != -1) {
			chat.SetLifeTime (lifeTime);
		}

		chat.Talk ();
	}

	public override void End(){
		chat.Destroy ();
	}


	public override void InitByJson(string param){
		DictSO dictParam = DictSO.Json(param);

		if(dictParam.ContainsKey("chessID")){
			characterID = dictParam["chessID"].ToString();
		}

		if(dictParam.ContainsKey("message")){
			msg = dictParam["message"].ToString();
		}

		if(dictParam.ContainsKey("lifeTime")){
			lifeTime = float.Parse(dictParam["lifeTime"].ToString());
		}
	}
}
