/*
 * Defines a move that either goes straight to a target cell or jumps over a non-enemy piece in the
 * cell between. CanUse decides whether the move is legal, and SetArgs passes the request to
 * trySetBaseArgs. Use records the jumped piece's args in the request and schedules a single visual
 * callback on the user's animation. No damage is dealt; the callback only places an effect on the
 * jumped piece.
 */
using UnityEngine;

public class ActionData_Jump : ActionData {

    //================================

    private GameObject jumpFXObj;
    public GameObject jumpFXPrefab;

    public float timing = 0.3f;

    //----------------------

    public ActionData_Jump() : base() {

    }

    //--------------------

    public override bool CanUse(DictSO request) {

        MapObj fromMap;
        MapObj toMap;
        MapObj midMap;

        DictSO userArgs;
        CharacterObj owner;

        // Any missing key or wrong type in the request is caught here, logged and treated as
        // unusable.
        try {
            fromMap = (MapObj)request["fromMap"];
            toMap = (MapObj)request["toMap"];

            userArgs = (DictSO)request["userArgs"];
            owner = (CharacterObj)userArgs["owner"];

        } catch (System.Exception) {
            log("[ActionData_Jump] : get dict error");
            return false;
        }

        if (!isInRange(fromMap, toMap)) {
            return false;
        }

        midMap = getMiddleMap(fromMap, toMap);

        // move

        if (midMap == null) {
            return true;
        } else {

            if (!canJump(fromMap, toMap)) {
                return false;
            }

            // Jumping over an enemy is refused here, so only a piece that isEnemy rejects can be
            // jumped.
            if (isEnemy(owner, midMap.chess)) {
                return false;
            }

            return true;
        }
    }
    
    //--------------------

    public override bool SetArgs(DictSO request) {
        return trySetBaseArgs(request);
    }

    //--------------------

    public override void Use(DictSO request) {
        MapObj middleMap;

        Vector2 middleVec = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

        middleMap = MapUtil.GetMapByVec2(middleVec);

        // With no middle cell no defArgs entry is added, and JumpFxOnTime then skips its effect.
        if (middleMap != null) {
            DictSO defArgs = middleMap.chess.GetArgs();
            request.Add("defArgs", defArgs);
        }

        request_temp = request;

        user.AnimComp_AddTimeListener(new TimeListener(timing, this.JumpFxOnTime));

        addJumpCount(1);
    }

    //--------------------
    // jump from chess

    public void JumpFxOnTime() {

        if (!request_temp.ContainsKey("defArgs")) {
            return;
        }

        DictSO defArgs = (DictSO)request_temp["defArgs"];
        ChessObj parent = (ChessObj)defArgs["owner"];

        if (this.jumpFXPrefab != null) {
            jumpFXObj = Instantiate(this.jumpFXPrefab);
            jumpFXObj.transform.position = parent.gameObject.transform.position;
            // Parenting the effect to the jumped piece makes it follow that piece if it moves.
            jumpFXObj.transform.SetParent(parent.transform);
        }
    }

    //--------------------
}
