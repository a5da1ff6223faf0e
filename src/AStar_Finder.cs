/*
 * Nodes are registered with AddNode, and FindPath resets every node's costs and parent before it
 * searches, so the nodes hold the state of the latest search only. Each round takes the open node
 * with the lowest totalCost, closes it and scores its neighbours. A neighbour that is already open
 * keeps its old costs unless the new route to it is cheaper. Subclasses can change the scoring
 * through setCost and the neighbours through getNeibors. The route comes from following parent
 * links back from the end.
 */
using System.Collections.Generic;

/// <summary>
/// A* 尋路 : searches allNode from a start to an end node, each step costing 1 plus what setCost
/// adds, and gives the nodes from start to end, or null when the end can't be reached.
/// </summary>
public class AStar_Finder {

    public List<AStar_Node> allNode = new List<AStar_Node>();
    public AStar_Node end;

    public void AddNode(AStar_Node node) {
        allNode.Add(node);
    }

    public AStar_Node GetNodeWithXY(float x, float y) {
        // Coordinates must match exactly; with no match Find gives null.
        return allNode.Find(n => n.x == x && n.y == y);
    }

    public List<AStar_Node> FindPath(AStar_Node start, AStar_Node end) {
        // Kept in a field because setCost reads it for the estimate.
        this.end = end;
        foreach (AStar_Node node in allNode) {
            node.aCost = 0;
            node.hCost = 0;
            node.totalCost = 0;
            node.parent = null;
        }

        List<AStar_Node> openList = new List<AStar_Node>();
        HashSet<AStar_Node> closeSet = new HashSet<AStar_Node>();
        openList.Add(start);
        while (openList.Count > 0) {
            AStar_Node current = openList[0];
            foreach (AStar_Node node in openList) {
                // Ties on totalCost go to the node nearer the end by its estimate.
                if (node.totalCost < current.totalCost || (node.totalCost == current.totalCost && node.hCost < current.hCost)) {
                    current = node;
                }
            }
            if (current == end) {
                return getPath(end);
            }
            openList.Remove(current);
            closeSet.Add(current);

            foreach (AStar_Node neibor in getNeibors(current)) {
                if (closeSet.Contains(neibor)) {
                    continue;
                }
                bool isOpen = openList.Contains(neibor);
                int oldACost = neibor.aCost;
                int oldHCost = neibor.hCost;
                neibor.aCost = current.aCost + 1;
                setCost(neibor);
                // Not cheaper: for example, an old aCost of 3 against a new 4 puts back 3 and the
                // old estimate, so the earlier parent stays.
                if (isOpen && neibor.aCost >= oldACost) {
                    neibor.aCost = oldACost;
                    neibor.setCost(oldHCost);
                    continue;
                }
                neibor.parent = current;
                if (!isOpen) {
                    openList.Add(neibor);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the cost of stepping onto the node and sets its estimate to the end.
    /// </summary>
    protected virtual void setCost(AStar_Node neibor) {
        neibor.setCost((int)(System.Math.Abs(neibor.x - end.x) + System.Math.Abs(neibor.y - end.y)));
    }

    protected virtual List<AStar_Node> getNeibors(AStar_Node current) {
        List<AStar_Node> list = new List<AStar_Node>();
        foreach (AStar_Node node in allNode) {
            // Only the four straight neighbours: from (2,3) these are (1,3), (3,3), (2,2) and
            // (2,4), while diagonals sum to 2.
            if (System.Math.Abs(node.x - current.x) + System.Math.Abs(node.y - current.y) == 1) {
                list.Add(node);
            }
        }
        return list;
    }

    private List<AStar_Node> getPath(AStar_Node node) {
        List<AStar_Node> path = new List<AStar_Node>();
        for (; node != null; node = node.parent) {
            // Inserting at the front turns the end-to-start walk into start-to-end order.
            path.Insert(0, node);
        }
        return path;
    }
}
