/*
 * Grid helpers for a hex map addressed by whole-number Vector2 coordinates. Direction indices 0 to
 * 5 map to the unit offsets (0,-1), (1,0), (1,1), (0,1), (-1,0) and (-1,-1). Distances and lines
 * are built from repeated unit steps. Rings are made by joining six corner cells. Map cells are
 * found in the scene by a GameObject named "x,y". Each step loop ends after a fixed cap of 100 or
 * 50 iterations.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapUtil {
    /// <summary>
    /// Walks one hex step at a time, so the count is the hex distance for this axial layout.
    /// </summary>
    public static int GetDistance(Vector2 from,Vector2 to) {
        int distance = 0;
        int safe = 100;
        while (safe-- > 0) {
            if(from == to) { return distance; }
            distance ++;
            // Example: for (0,0) to (2,1), the first step (1,1) reaches (1,1) and the second step
            // (1,0) reaches (2,1), giving a distance of 2.
            Vector2 step = MapUtil.GetDirection(from,to);
            // (1,-1) and (-1,1) are not hex steps, so such a pair goes along x first.
            if (step.x == -step.y) { step.y = 0; }
            from += step;
        }
        // If the 100 steps run out, 0 is returned, the same value as when from equals to.
        return 0;
    }
    /// <summary>
    /// Each component is -1, 0 or 1 from CompareTo, so the result can be (1,-1) or (-1,1), which
    /// are not among the six directions.
    /// </summary>
    public static Vector2 GetDirection(Vector2 from,Vector2 to) {
        // x,y --> -1 ~ +1
        return new Vector2(to.x.CompareTo(from.x),to.y.CompareTo(from.y));
    }
    public static Vector2 GetRelative(Vector2 from,Vector2 to) {
        return to - from;
    }
    public static MapObj GetMapByVec2(Vector2 vec) {
        // The name uses the float text of each coordinate, so (3,-2) looks for "3,-2".
        // GameObject.Find searches active objects only.
        string name = vec.x+","+vec.y;
        GameObject obj = GameObject.Find(name);
        if(obj == null) return null;
        MapObj map = obj.GetComponent<MapObj>();
        return map;
    }
    /// <summary>
    /// Returns the corner cell at distance dis in each direction, in index order 0 to 5.
    /// </summary>
    public static List<Vector2> GetRoundListByDistance(Vector2 from,int dis) {
        List<Vector2> list = new List<Vector2>();
        for(int i = 0;i < 6;i++) {
            list.Add(MapUtil.GetByDirectionDistance(from,i,dis));
        }
        return list;
    }
    public static List<Vector2> GetCircleListByDistance(Vector2 from,int dis) {
        List<Vector2> pList = MapUtil.GetRoundListByDistance(from,dis);
        List<Vector2> list = new List<Vector2>();
        for(int i = 0;i < 6;i++) {
            // Each corner is joined to the previous one, and corner 0 wraps back to corner 5, so
            // the edges close the ring.
            int last = i == 0 ? 5 : i-1;
            foreach (Vector2 v in MapUtil.GetBetweenList(pList[i],pList[last])) {
                list.Add(v);
            }
        }
        // Corners are appended after the edges because GetBetweenList leaves out both ends. For
        // dis 2 that gives 6 edge cells plus 6 corners. For dis 0 it gives six copies of from.
        foreach (Vector2 v in pList) {
            list.Add(v);
        }
        return list;
    }
    //---------------------------------------------------------
    public static List<Vector2> GetBetweenList(Vector2 from, Vector2 to) {
        // The step is re-aimed at to after each move, so the path can bend. Neither end is
        // included, and when from equals to the list is empty.
        int safe = 50;
        List<Vector2> list = new List<Vector2>();
        Vector2 v = from;
        while (safe-- > 0) {
            v += MapUtil.GetDirection(v,to);
            if(v == to) { break; }
            list.Add(v);
        }
        return list;
    }
    public static List<Vector2> GetLineBetweenList(Vector2 from, Vector2 to) {
        int safe = 50;
        List<Vector2> list = new List<Vector2>();
        // The direction is fixed once, so to is reached only when it lies on that straight line.
        // Otherwise the 50 cells the cap allows are returned.
        Vector2 dir = MapUtil.GetDirection(from,to);
        Vector2 v = from;
        while (safe-- > 0) {
            v += dir;
            if(v == to) { break; }
            list.Add(v);
        }
        return list;
    }
    public static List<Vector2> GetLineListByDirectionDistance(Vector2 from,int dir,int dis) {
        // Cells at distances 1 through dis along one direction, without from. The list is empty
        // when dis is 0 or less.
        List<Vector2> list = new List<Vector2>();
        for(int i = 1;i <= dis; i++) {
            list.Add(MapUtil.GetByDirectionDistance(from,dir,i));
        }
        return list;
    }
    public static Vector2 GetByDirectionDistance(Vector2 from,int dir,int dis) {
        // An index outside 0 to 5 gives a zero offset, so from comes back unchanged.
        Vector2 delta = MapUtil.GetDirectionVec2ByInt(dir);
        for(int i = 0;i < dis; i++) {
            from += delta;
        }
        return from;
    }
    public static int GetDirectionIntByVec2(Vector2 direction) {
        // Packs x + 2y into one key. For example, (1,1) gives 3, which is direction 2, and (0,0)
        // gives 0, which matches no case and returns -1.
        int n = (int)(direction.x + direction.y + direction.y);     //[ -3 ~ 3]
        switch (n) {
        case -2:    return 0;
        case 1:     return 1;
        case 3:     return 2;
        case 2:     return 3;
        case -1:    return 4;
        case -3:    return 5;
        }
        return -1;
    }
    public static Vector2 GetDirectionVec2ByInt(int direction) {    //0 ~ 5
        switch (direction) {
            case 0:     return new Vector2( 0      ,-1);
            case 1:     return new Vector2( 1      , 0);
            case 2:     return new Vector2( 1      , 1);
            case 3:     return new Vector2( 0      , 1);
            case 4:     return new Vector2(-1      , 0);
            case 5:     return new Vector2(-1      ,-1);
        }
        return new Vector2( 0      , 0);
    }
}
