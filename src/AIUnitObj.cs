/*
 * Runs one AI-controlled piece's turn. A target component picks a map target, and a path component
 * finds a path to it through a callback. The battle director's run-path module then walks that
 * path, and onPlayFinish fires when it is done. Damage taken through the piece's onHurt event adds
 * up hate per attacker, which can be read back sorted highest first. Init must run before hits are
 * tracked, and both components must be set before PlayChess.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIUnitObj : MonoBehaviour {
	protected bool isDebug;
	public AIUnitStatus status;
	public event
		System.Action onPlayFinish = () => {
		};


	public CharacterObj chess;
	public AITargetComp targetComp;
	public AIPathComp pathComp;
	public Dictionary<CharacterObj, int> hateDict = new Dictionary<CharacterObj, int>();

	public DictSO args = new DictSO();

	protected void log(object msg)
	{
		if (isDebug) {
			Debug.Log(msg);
		}
	}

	void Start () {
	}
	
	void Update () {
	
	}
	
	public void Init(CharacterObj chess) {
		this.chess = chess;
		this.chess.onHurt += OnHurt;
	}

	public virtual void PlayChess() {
		MapObj target = targetComp.GetTarget(this);
		log("[AITargetComp] : targetComp  GetTarget : " + target);
		pathComp.FindPath (chess, target, (object path) => {
			if(path == null){
				log("[AITargetComp] : pathComp FindPath callback null");
			} else if(isDebug){
				((PathData)path).DebugLogTangents();
			}
			// Subscribing before RunPath means completion is caught even if the run ends at once;
			// OnPlayFinish unsubscribes, so each turn leaves no handler behind.
			BattleDirector.GetInstance().GetRunPathMod().onDone += OnPlayFinish;
			BattleDirector.GetInstance().GetRunPathMod().RunPath((PathData)path,chess);
		});
	}

	public void SetTargetComp(AITargetComp _targetComp){
		this.targetComp = _targetComp;
	}

	public void SetPathComp(AIPathComp _pathComp){
		this.pathComp = _pathComp;
	}

	/// <summary>
	/// A missing key is added even when the value is null; an existing key is removed by a null
	/// value, otherwise overwritten.
	/// </summary>
	public void SetArgs(string key,object _value){
		if (!this.args.ContainsKey (key)) {
			this.args.Add (key, _value);
			return;
		} else if (_value == null) {
			this.args.Remove (key);
		} else {
			this.args [key] = _value;
		}
	}

	public Dictionary<CharacterObj, int> GetHateDict()
	{
		return this.hateDict;
	}

	public List<KeyValuePair<CharacterObj, int>> GetSortedHateList()
	{
		List<KeyValuePair<CharacterObj, int>> lst = new List<KeyValuePair<CharacterObj, int>> ();
		foreach (KeyValuePair<CharacterObj, int> item in this.hateDict) {
			lst.Add (item);
		}
		// Comparing next against first sorts descending, e.g. hates of 3 and 7 give the list [7,
		// 3].
		lst.Sort (delegate (KeyValuePair<CharacterObj, int> firstPair, KeyValuePair<CharacterObj, int> nextPair) {
			return nextPair.Value.CompareTo(firstPair.Value);
		});
		return lst;
	}

	public void OnPlayFinish() {
		log ("[AITargetComp] : OnPlayFinish");
		BattleDirector.GetInstance().GetRunPathMod().onDone -= OnPlayFinish;
		this.onPlayFinish ();
	}

	public void OnHurt(DictSO request) {
		if (request == null) {
			return;
		}
		// The request must carry userArgs holding an owner, plus an action; the owner becomes the
		// hate key.
		DictSO userArgs = (DictSO)request ["userArgs"];
		CharacterObj owner = (CharacterObj)userArgs ["owner"];
		if (!this.hateDict.ContainsKey (owner)) {
			this.hateDict.Add (owner, 0);
		}
		// Hate grows by each action's power, e.g. two power-5 hits from one owner total 10.
		this.hateDict [owner] += (int)((ActionData)request ["action"]).power;
		if (isDebug) {
			foreach(KeyValuePair<CharacterObj,int> kv in this.hateDict)
			{
				log ("[AIUnit] : beenHit , hates = " + kv.Key + " value = " + kv.Value);
			}
		}
	}
}
