/*
 * Keeps a board's tiles in a list and its pieces in a dictionary keyed by id, and moves pieces
 * between tiles. Every placement goes through MoveChessToMap. It first lifts the piece off its
 * current tile, then settles it on the requested tile, on a free tile one step away when that tile
 * is held, or kicks it off the board. Throwing registers and activates an unknown piece before
 * placing it, then ties its death to kicking and, for characters, plays a jump effect. Kicking
 * lifts the piece, deactivates it, unregisters it and parks it below the board.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardObj : MonoBehaviour
{
    /// <summary>
    /// When false, log writes nothing.
    /// </summary>
    protected bool isDebug;

    public List<MapObj> mapList = new List<MapObj>();

    /// <summary>
    /// Maps a piece's id to the piece; GetChessByID casts the stored value back to ChessObj.
    /// </summary>
    public DictSO chessDict = new DictSO();

    protected void log(string log)
    {
        if (isDebug)
            Debug.Log(log);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Remove()
    {
        // Runs _remove by name 0.1 seconds later rather than tearing the board down at once.
        Invoke("_remove", 0.1f);
    }

    /// <summary>
    /// Linear scan with exact Vector2 equality; returns the first match, or null when no tile sits
    /// at pos.
    /// </summary>
    public MapObj GetMapByPos(Vector2 pos)
    {
        foreach(var map in mapList)
        {
            if (map.position == pos)
                return map;
        }

        return null;
    }

    public ChessObj GetChessByID(string id)
    {
        if (!chessDict.ContainsKey(id))
            return null;

        return (ChessObj)chessDict[id];
    }

    public void AddMap(MapObj map)
    {
        if (map == null)
            return;

        mapList.Add(map);
    }

    public void RemoveMapByPos(Vector2 pos)
    {
        RemoveMap(GetMapByPos(pos));
    }

    public void RemoveMap(MapObj map)
    {
        if (map == null)
            return;

        // A piece on a removed tile is moved to a free adjacent tile, or kicked when none is free,
        // before the tile leaves the list.
        if (map.chess != null)
        {
            var toMap = getEmptyMapAround(map.position);
            if (toMap != null)
            {
                MoveChessToMap(map.chess, toMap);
            }
            else
            {
                KickChess(map.chess);
            }
        }

        mapList.Remove(map);
    }

    public void PickUpChessFromMap(MapObj targetMap)
    {
        if (targetMap == null)
            return;

        PickUpChess(targetMap.chess);
    }

    public void PickUpChess(ChessObj chess)
    {
        if (chess == null)
            return;
        
        // A piece with no tile is already lifted, so nothing changes; otherwise the tile-to-piece
        // and piece-to-tile links are cleared together.
        if (chess.GetMap() == null)
            return;

        log("[BoardObj]: pickUp " + chess + " from " + chess.GetMap());
        chess.GetMap().RemoveChess(chess);
        chess.SetMap(null);
    }
    

    public void MoveChessTo(ChessObj target, Vector2 whereTo, bool translate = true)
    {
        // A position with no tile falls back to a free neighbour; with neither, the call does
        // nothing.
        var toMap = GetMapByPos(whereTo);
        if (toMap == null)
        {
            toMap = getEmptyMapAround(whereTo);
            if (toMap == null)
                return;
        }

        MoveChessToMap(target, toMap, translate);
        return;
    }

    public void MoveChessToMap(ChessObj target, MapObj toMap, bool translate = true)
    {
        if (target == null)
            return;

        // The piece is lifted before toMap is checked, so even a null toMap frees its old tile
        // before the kick.
        PickUpChess(target);
        if (toMap == null)
        {
            KickChess(target);
            return;
        }

        // A tile held by a different piece sends this one to a free tile next to it, or off the
        // board when none is free.
        if (toMap.chess != null && toMap.chess != target)
        {
            var newMap = getEmptyMapAround(toMap.position);
            if (newMap == null)
            {
                KickChess(target);
                return;
            }
            toMap = newMap;
        }

        toMap.AddChess(target);
        target.SetMap(toMap);
        // Whatever MoveTo does to the transform right away is undone when translate is false, by
        // restoring the position read just before.
        var lastPos = target.gameObject.transform.position;
        target.MoveTo(toMap.transform.position);
        if (!translate)
            target.gameObject.transform.position = lastPos;
        log("[BoardObj]: move " + target + " to " + toMap);
    }

    public void ThrowChessTo(ChessObj target, Vector2 whereTo)
    {
        var toMap = GetMapByPos(whereTo);
        if (toMap == null)
        {
            toMap = getEmptyMapAround(whereTo);
            if (toMap == null)
                return;
        }

        ThrowChessToMap(target, toMap);
        return;
    }

    public void ThrowChessToMap(ChessObj target, MapObj toMap)
    {
        // isActive is read before Active() runs, so a newly registered, deactivated piece still
        // takes the JumpIn path below and keeps startPos at zero.
        var hasExist = chessDict.ContainsValue(target);
        var isActive = target.status != ChessStatus.DEACTIVE;

        var startPos = Vector3.zero;
        if (!hasExist)
        {
            chessDict.Add(target.id, target);
            target.Active();
        }
            
        if (isActive)
            startPos = target.transform.position;

        this.MoveChessToMap(target, toMap);
        // A taken tile has sent the piece to a free neighbour, so it lands where the board put it.
        // With no free neighbour it was kicked off the board and is not thrown in.
        toMap = target.GetMap();
        if (toMap == null)
            return;

        //創立角色死亡事件
        if (target is CharacterObj)
        {
            ((CharacterObj)target).onDead += delegate () { KickChess(target); };

            // The prefab is loaded on each throw; active pieces jump from where they stood, others
            // jump in at the tile.
            GameObject prefab = Resources.Load("Prefab/Card/JumpIn") as GameObject;
            GameObject obj = MonoBehaviour.Instantiate(prefab);
            var fx = obj.GetComponent<FXObj_JumpIn>();
            if (isActive)
                fx.JumpTo(target.gameObject, startPos, toMap.transform.position, 0f, 0f);
            else
                fx.JumpIn(target.gameObject, toMap.transform.position);
        }
        else if (target is BoxObj)
        {
            ((BoxObj)target).onDead += delegate () { KickChess(target); };
        }
    }

    public void KickChessFromMap(MapObj targetMap)
    {
        if (targetMap == null)
            return;

        KickChess(targetMap.chess);
    }

    public void KickChess(ChessObj chess)
    {
        if (chess == null)
            return;

        // Lifting comes first so the tile is freed; the piece is then dropped from chessDict by id
        // and moved to (0, -5, 0).
        PickUpChess(chess);
        chess.Deactive();
        chessDict.Remove(chess.id);
        chess.MoveTo(new Vector3(0, -5, 0));
    }

    private void _remove()
    {
        // Every tile is removed before the board's own GameObject is destroyed.
        foreach (var map in mapList)
        {
            map.Remove();
        }
        Destroy(gameObject);
    }

    private MapObj getEmptyMapAround(Vector2 pos)
    {
        MapObj target = null;
        // The loop runs once, with distance 1, so only the ring directly around pos is searched.
        for (int i = 1; i <= 1; i++)
        {
            if (target != null)
                break;

            var mapAround = MapUtil.GetCircleListByDistance(pos, i);
            // Takes the first position, in MapUtil's order, that has a tile with no piece; returns
            // null when none qualifies.
            foreach (var mapPos in mapAround)
            {
                var map = GetMapByPos(mapPos);
                if (map == null)
                    continue;

                if (map.chess != null)
                    continue;

                target = map;
                break;
            }
        }

        return target;
    }
}
