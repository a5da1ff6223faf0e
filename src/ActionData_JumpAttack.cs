/*
 * Defines an attack made by jumping over an enemy piece. Unlike a plain jump, CanUse rejects a
 * target with no cell in between, and it accepts only when the jump is legal and the middle piece
 * is an enemy. Use stores that piece's args in the request and keeps the request in request_temp.
 * It then schedules two callbacks on the user's animation: an attack effect first, then the hit
 * effect together with the damage.
 */
using UnityEngine;

using System;

public class ActionData_JumpAttack : ActionData {
	
	//================================
	
	private GameObject hitFXObj;

	public GameObject atkFXPrefab;
	public GameObject hitFXPrefab;

	/// <summary>
	/// With the defaults the attack effect fires at 0.1 and the hit with damage at 0.3; that order
	/// holds only while atkTiming stays below timing.
	/// </summary>
	public float timing = 0.3f;
	public float atkTiming = 0.1f;

	//======================================
	
	public ActionData_JumpAttack() : base() {
		
	}

	//--------------------

	public override bool CanUse(DictSO request) {

		MapObj fromMap;
		MapObj toMap;
		MapObj midMap;

		DictSO userArgs;
		CharacterObj owner;

		// A missing key or wrong type in the request is logged and treated as unusable instead of
		// being thrown.
		try {
			fromMap = (MapObj)request["fromMap"];
			toMap = (MapObj)request["toMap"];
			
			userArgs = (DictSO)request["userArgs"];
			owner = (CharacterObj)userArgs["owner"];
			
		} catch (System.Exception) {
			log("[ActionData_JumpAttack] : get dict error");
			return false;
		}

		if (!isInRange(fromMap, toMap)) {
			return false;
		}

		midMap = getMiddleMap(fromMap, toMap);

		// No middle cell means there is nothing to strike, so the action is unusable.
		if (midMap == null) {
			return false;
		}else{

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

	//-------------------------

	public override bool SetArgs(DictSO request){
		return trySetBaseArgs(request);
	}

	//----------------------

	
	public override void Use(DictSO request){
		MapObj midMap;

		Vector2 midMapVec = MapUtil.GetBetweenList(fromMap.position, nextMap.position)[0];

		midMap = MapUtil.GetMapByVec2(midMapVec);

		// Use relies on CanUse having passed, which guarantees that the middle cell exists and
		// holds a piece.
		DictSO defArgs = midMap.chess.GetArgs();
		request.Add("defArgs", defArgs);
		request_temp = request;

		emitFocusLineFX();

		user.AnimComp_AddTimeListener(new TimeListener(atkTiming, this.attackOnTime));
		user.AnimComp_AddTimeListener(new TimeListener(timing, this.hitOnTime));

		addJumpCount(1);
	}

	//---------------------

	
	public void attackOnTime(){
						
		DictSO defArgs = (DictSO)request_temp["defArgs"];
		ChessObj parent = (ChessObj)defArgs["owner"];
		
		if(this.atkFXPrefab != null){
			GameObject atkFXObj = emitFX(this.atkFXPrefab, parent.gameObject);
			// The effect is placed at the attacker and turned to face the target, then moved onto
			// the target, so it keeps pointing from attacker to target.
			atkFXObj.transform.position = user.gameObject.transform.position;
			atkFXObj.transform.LookAt(parent.gameObject.transform);
			
			atkFXObj.transform.position = parent.gameObject.transform.position;
		}
	}

	//--------------------

	public void hitOnTime(){
		DictSO defArgs = (DictSO)request_temp["defArgs"];
		ChessObj parent = (ChessObj)defArgs["owner"];
		
		if(this.hitFXPrefab != null){
			hitFXObj = emitFX(this.hitFXPrefab, parent.gameObject);
			hitFXObj.transform.position = user.gameObject.transform.position;
			hitFXObj.transform.LookAt(parent.gameObject.transform);
			
			hitFXObj.transform.position = parent.gameObject.transform.position;
		}
		
		// Damage is applied after the effect, using the whole request including defArgs.
		parent.Hurt(request_temp);
	}
}
