/*
 * Adapts an A* finder to the board by giving each tile position one node. A node's neighbours are
 * the tiles at map distance 1. The cost adds a heavy penalty for tiles holding a chess.
 */
using System.Collections.Generic;
using UnityEngine;
public class FindPathMod :AStar_Finder{
	public FindPathMod(){
	}
	public void UpdateToBoard(BoardObj board){
		allNode = new List<AStar_Node> ();
		foreach (MapObj map in board.mapList) {
			AStar_Node node = new AStar_Node();
			node.x = map.position.x;
			node.y = map.position.y;
			AddNode (node);
		}

	}
	protected override void setCost (AStar_Node neibor){
		int chessCost = 0;
		if (MapUtil.GetMapByVec2 (new Vector2 (neibor.x, neibor.y)).chess != null) {
			chessCost = 1000;
		}
		// The goal skips the 1000 penalty, so a path can end on an occupied tile. The heuristic is
		// the map distance to the goal.
		if (neibor != end) {
			neibor.aCost += chessCost;
		}
		neibor.setCost (MapUtil.GetDistance (new Vector2 (neibor.x, neibor.y), new Vector2 (end.x, end.y)));

	}

	protected override List<AStar_Node> getNeibors(AStar_Node current){
		List<AStar_Node> list = new List<AStar_Node>();
		List<Vector2> v2list = MapUtil.GetCircleListByDistance (new Vector2 (current.x, current.y), 1);
		foreach (Vector2 I in v2list) {
			AStar_Node node = GetNodeWithXY (I.x, I.y);
			if (node !=  null) {
				list.Add (node);
			}
		}
		return list;
	}
}
