/*
 * Plays a computed path one step at a time. Each step builds arguments, runs the step's action
 * through CmdAction, then waits on a one-second animation time listener. When that fires,
 * onAnimDone moves the chess, advances the index and clears isActing, so Update starts the next
 * step. StopRun ends the run when the index reaches the path count or no usable action exists.
 * Update also toggles pause on the D key and fast-forwards time while the skip button is held.
 */
using UnityEngine;
public class RunPathMod : MonoBehaviour {
	public RunPathStatus status;
	public PathData currentPath;
	public CharacterObj currentChess;
	/// <summary>
	/// -1 while idle; a run starts at 1, so tangent 0 is never executed as a step.
	/// </summary>
	public int currentTangentIndex = -1;
	public TangentData currentTangent;
	public ActionData currentAction;
	public bool isActing = true;
	public bool isPause;
	public bool isSkipBtnDown;
	public bool isFastForward;
	public float forwardSpeed = 3.5f;
	public BattleDirector battleDirector;
	public AudioSource runPathSFX;
	public event System.Action onStart = ()=>{};
	public event System.Action onDone = ()=>{};
	// Use this for initialization
	void Start () {
		GameObject obj = (GameObject)Resources.Load ("Prefab/SFX/SFXObj_RunPath");
		if (obj != null) {
			runPathSFX = MonoBehaviour.Instantiate (obj).GetComponent<AudioSource> ();

		}
		BattleDirector.GetInstance ().GetUIManager ().onSkipBtnDown += () => {
			isSkipBtnDown = true;
		};
		BattleDirector.GetInstance ().GetUIManager ().onSkipBtnUp += () => {
			isSkipBtnDown = false;
			UnFastForward();
		};
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.D)) {
			if (isPause) {
				Resume();				
			} else {
				Pause();
			}
		}
		switch (status) {
		case RunPathStatus.IDLE:
			break;
		case RunPathStatus.RUNNING:
			if (isPause) {
				break;
			}
			if (!isActing) {
				checkNextTangentAndRun();
			}
			if (isSkipBtnDown) {
				isFastForward = true;
			} else {
				isFastForward = false;
			}
			break;
		}
		if (isFastForward) {
			FastForward ();
		} else {
			EaseSlow();
		}
	}
	void OnDestroy(){
		UnFastForward ();
		Time.timeScale = 1;
	}
	public void RunPath(PathData path, CharacterObj chess){
		if (path == null || chess == null) {
			StopRun ();
			return;
		}		
		currentPath = path;
		currentChess = chess;
		currentTangentIndex = 1;
		status = RunPathStatus.RUNNING;
		checkNextTangentAndRun ();
		onStart.Invoke ();
		BattleDirector.GetInstance ().GetCameraMod ().cameraObj.FollowObj (chess.model);
	}
	public void FastForward(){

		// Ramps timeScale up by deltaTime × 3 each frame, clamped to [1, forwardSpeed]. For
		// example, with deltaTime 0.02, 1.0 becomes 1.06, capping at 3.5.
		Time.timeScale = Mathf.Clamp (Time.timeScale + Time.deltaTime * 3, 1, forwardSpeed);
	}
	public void UnFastForward(){
		isFastForward = false;
	}
	public void EaseSlow(){
		if (Time.timeScale <= 1) {
			return;
		}
		// Eases back toward 1 at the same rate once fast-forward is off.
		Time.timeScale = Mathf.Clamp (Time.timeScale - Time.deltaTime * 3, 1, 10);
	}
	public void Pause(){
		isPause = true;
		isFastForward = false;
	}
	public void Resume(){
		isPause = false;
		if (isSkipBtnDown) {
			isFastForward = true;
		}
	}
	
	public void StopRun(){
		if (currentPath != null) {
			currentPath.Destroy ();
		}
		status = RunPathStatus.IDLE;
		currentAction = null;
		currentPath = null;
		currentTangent = null;
		currentTangentIndex = -1;
		onDone.Invoke ();
	}
	public void onAnimDone(){

		battleDirector.GetBoardObj ().MoveChessToMap (currentChess, currentAction.nextMap, true);
		currentTangentIndex++;
		isActing = false;
	}
	void checkNextTangentAndRun(){
		if (currentTangentIndex == currentPath.GetCount()) {
			StopRun ();
			return;
		}
		currentTangent = currentPath.GetTangentOfIndex (currentTangentIndex);
		ActionData action = currentTangent.action;
		DictSO args = new DictSO ();
		args.Add ("userArgs", currentChess.GetArgs ());
		args.Add ("action", action);
		args.Add ("fromMap", currentTangent.mapBefore);
		args.Add ("toMap", currentTangent.map);

		// If the planned action can't be used now, the chess is asked for another action. A copy
		// of it replaces the planned one only if SetArgs accepts the args. If no action comes
		// back, the run stops.
		if (!action.CanUse (args)) {
			ActionData lastEvalAction = currentChess.GetAction(args);
			if (lastEvalAction != null) {
				ActionData lastAction = lastEvalAction.GetCopy();
				if (lastAction.SetArgs (args)) {
					args ["action"] = lastAction;
				}
			} else {
				StopRun ();
				return;
			}
		}

		currentAction = (ActionData)args ["action"];
		float oldPitch = runPathSFX.pitch;
		float newPitch = oldPitch;
		// Redraws until the new pitch differs from the previous one by more than 0.3, so
		// consecutive steps sound different.
		while (Mathf.Abs(newPitch - oldPitch)<= 0.3f) {
			newPitch = Random.Range(1.4f,2.3f );
		}
		runPathSFX.pitch = newPitch;
		runPathSFX.Play ();
		new CmdAction(args).Do ();
		currentChess.AnimComp_AddTimeListener (new TimeListener (1, onAnimDone));
		// Blocks Update from starting another step until onAnimDone clears it.
		isActing = true;
	}
}
