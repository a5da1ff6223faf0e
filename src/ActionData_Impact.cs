/*
 * Defines an impact action in which a piece strikes the piece in the cell between it and its
 * target, damages that piece and pushes it further along the line of travel. CanUse checks the
 * board. SetArgs hands the request to trySetBaseArgs, and Use then reads fromMap, nextMap and user
 * to find the struck cell and schedule timed callbacks on the user's animation. Those callbacks
 * read the request back from request_temp after Use has returned.
 */
using UnityEngine;

//===========================================================================

public class ActionData_Impact : ActionData{

    //======================================

    private GameObject hitFXObj;

    public GameObject hitFXPrefab;
    public GameObject criticalFXPrefab;

    /// <summary>
    /// Delay given to the TimeListener for the damage callback; the push callback uses this plus
    /// 0.1, so with the default it fires at 0.4 and always after the damage.
    /// </summary>
    public float timing = 0.3f;

    //======================================

    public ActionData_Impact():base(){

    }

    //--------------------

    public override bool CanUse(DictSO request){
        MapObj fromMap = (MapObj)request["fromMap"];
        MapObj toMap = (MapObj)request["toMap"];

        DictSO userArgs = (DictSO)request["userArgs"];
        CharacterObj owner = (CharacterObj)userArgs["owner"];

        if(!isInRange(fromMap, toMap)){
            return false;
        }

        // A missing middle map means an ordinary move, which is allowed; otherwise the jump must
        // be legal and the piece in the middle must be an enemy.
        MapObj midMap = getMiddleMap(fromMap, toMap);

        if(midMap == null){
            return true;
        }else{
            // same with jump
            if(!canJump(fromMap, toMap)){
                return false;
            }

            if(!isEnemy(owner, midMap.chess)){
                return false;
            }else{
                return true;
            }   
        }
    }

    //--------------------

    public override bool SetArgs(DictSO request){
        return trySetBaseArgs(request);
    }

    //--------------------

    public override void Use(DictSO request){
        MapObj midMap;

        // The first cell between the start and the chosen target is the one being struck.
        Vector2 midMapVec = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

        midMap = MapUtil.GetMapByVec2(midMapVec);

        if(!isCharacter(midMap.chess)){

        }else{
            // Saves the struck piece's args so the delayed callbacks can reach that piece through
            // its owner entry.
            DictSO defArgs = midMap.chess.GetArgs();
            request.Add("defArgs", defArgs);

            user.AnimComp_AddTimeListener(new TimeListener(timing, this.DamageOnTime));
            user.AnimComp_AddTimeListener(new TimeListener(timing+0.1f, this.MoveFXOnTime));
        }

        emitFocusLineFX();

        // The timed callbacks run after Use returns and see the request only through this field.
        request_temp = request;

        base.addJumpCount(1);

        // hurt critical
        MapObj pushToMap = getPushToMap();
        if(pushToMap == null){
            GameObject criticalFXObj = Instantiate(this.criticalFXPrefab);
            critical(criticalFXObj);
        }
    }

    //--------------------

    public void DamageOnTime(){

        DictSO defArgs = (DictSO)request_temp["defArgs"];
        ChessObj parent = (ChessObj)defArgs["owner"];

        if(this.hitFXPrefab != null){
            hitFXObj = emitFX(this.hitFXPrefab, parent.gameObject);
        }

        parent.Hurt(request_temp);
    }

    //--------------------------

    public void MoveFXOnTime() {

        DictSO defArgs = (DictSO)request_temp["defArgs"];
        ChessObj parent = (ChessObj)defArgs["owner"];
        //---------------------
        MapObj toMap = getPushToMap();

        if (toMap == null) {
            return;
        }

        // The board records the move first; the FXObj_Move object then animates the piece's object
        // onto the new cell.
        BattleDirector.GetInstance().GetBoardObj().MoveChessToMap(parent, toMap, false);

        GameObject fxObj = new GameObject("FXObj_Move");
        FXObj_Move fxMove = fxObj.AddComponent<FXObj_Move>();

        fxMove.MoveToTarget(parent.gameObject, toMap.gameObject);
    }

    //-----------------------

    private MapObj getPushToMap(){
        // Steps once more from nextMap in the direction MapUtil.GetDirection gives from fromMap to
        // nextMap, which lands beyond the struck piece.
        Vector2 pushToVec = nextMap.position + MapUtil.GetDirection(fromMap.position, nextMap.position);
        MapObj pushToMap = MapUtil.GetMapByVec2(pushToVec);
        if(pushToMap == null){
            return null;
        }
        if(pushToMap.chess != null){
            return null;
        }
        return pushToMap;
    }
}
