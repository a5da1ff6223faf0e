/// <summary>
/// A* 節點 : a grid point with the cost from the start (aCost), the estimate to the end (hCost),
/// their sum, and the node it was reached from.
/// </summary>
public class AStar_Node {
    public float x;
    public float y;
    public int aCost;
    public int hCost;
    public int totalCost;
    public AStar_Node parent;

    public void setCost(int h) {
        hCost = h;
        totalCost = aCost + hCost;
    }
}
