/*
 * Tints board tiles to show path drawing: movable tiles, a start tile, an end tile and tiles whose
 * chess has already moved. Each tint is a colour layer tagged with a string key, so any one kind
 * can be removed without touching the others. SetStart and SetEnd keep at most one tagged tile
 * each, replacing the previous one. SetMoveAble replaces the whole movable set. Clear removes the
 * path marks and all already-moved marks.
 */
using UnityEngine;
using System.Collections.Generic;
public class DrawPath_HelpComp : MonoBehaviour {
	public MapObj startMap;
	public MapObj endMap;
	public List<MapObj> lastMoveAbleList = new List<MapObj>();
	public List<MapObj> alreadyMoveList = new List<MapObj> ();
	public Color finishColor = new Color(0.3f, 1, 0.3f);
	public Color cancelColor = new Color (1, 0.3f, 0.3f);
	public Color moveableColor = new Color (0.3f, 0.3f, 1);
	public Color alreadyMoveColor = new Color (0, 0, 0);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Untints the previous movable set first, then keeps a reference to the caller's list, so a
	/// later ClearMoveAble untints whatever that list holds at that time.
	/// </summary>
	public void SetMoveAble(List<MapObj> list){
		ClearMoveAble ();
		foreach (MapObj I in list) {
			I.AddColorSet (moveableColor, 1, "MOVEABLE");
		}
		lastMoveAbleList = list;
	}
	public void SetStart(MapObj _startMap){
		if (startMap != null) {
			startMap.RemoveColorSetByUser ("START");
		}
		_startMap.AddColorSet (cancelColor, 1, "START");
		startMap = _startMap;
	}
	public void SetEnd(MapObj _endMap){
		if (endMap !=  null) {
			endMap.RemoveColorSetByUser ("END");
		}
		_endMap.AddColorSet (finishColor, 1, "END");
		endMap = _endMap;
	}
	/// <summary>
	/// Marks the chess's current tile. When the chess moves or dies, the handler detaches itself,
	/// untints the old tile and re-runs this method, so the mark follows the piece. Before the turn
	/// ends, both handlers are detached; the mark then stays until ClearAlreadyMove.
	/// </summary>
	public void SetAlreadyMove(CharacterObj chess){
		MapObj alreadyMoveMap = chess.map;
		// A chess with no tile, for example after the onDead re-run, gets no mark and no new
		// handlers.
		if (alreadyMoveMap == null) {
			return;
		}
		alreadyMoveMap.AddColorSet (alreadyMoveColor, 1, "ALREADY");

		System.Action change = null;
		change = ()=>{
			chess.onMove -= change;
			chess.onDead -= change;
			ClearAlreadyMove(alreadyMoveMap);
			SetAlreadyMove (chess);
		};
		chess.onMove += change;
		chess.onDead += change;
		System.Action removeCallback = null;
		removeCallback = () => {
			BattleDirector.GetInstance ().GetBattleCtrl ().onTurnEndBefore -= removeCallback;
			chess.onMove -= change;
			chess.onDead -= change;
		};
		BattleDirector.GetInstance ().GetBattleCtrl ().onTurnEndBefore += removeCallback;

		alreadyMoveList.Add (alreadyMoveMap);
	}

	public void ClearMoveAble(){
		foreach (MapObj I in lastMoveAbleList) {
			I.RemoveColorSetByUser ("MOVEABLE");
		}
	}
	public void ClearPath(){
		ClearMoveAble ();
		if (startMap != null) {
			startMap.RemoveColorSetByUser ("START");
			startMap = null;
		}
		if (endMap != null) {
			endMap.RemoveColorSetByUser	("END");
			endMap = null;
		}
	}
	public void ClearAlreadyMove(){
		foreach (MapObj I in alreadyMoveList) {
			I.RemoveColorSetByUser ("ALREADY");
		}
		alreadyMoveList.Clear ();
	}
	/// <summary>
	/// Only removes the tint; the tile stays in alreadyMoveList until the list-wide overload clears
	/// it.
	/// </summary>
	public void ClearAlreadyMove(MapObj map){
		map.RemoveColorSetByUser ("ALREADY");
	}
	public void Clear(){
		ClearPath ();
		ClearAlreadyMove ();
	}
}
