using UnityEngine;
using System.Collections.Generic;

public abstract class ProcessNode : MonoBehaviour {

	// proceedure got messages.
	public event System.Action onProcessBegin = ()=>{};
	/// <summary>
	/// Both events start with an empty handler, so they can be raised without a null check.
	/// </summary>
	public event System.Action onProcessEnd = ()=>{};

	public List<ProcessNode> nextNodeList = new List<ProcessNode>();


	public ProcessStatus status;

	protected ProcessNode(){
	}

	// Use this for initialization
	void Awake () {
	}
	// Use this for initialization
	void Start () {
	}




	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Begin, End and InitByJson do nothing unless overridden.
	/// </summary>
	public virtual void Begin(){

	}

	public virtual void End(){
	}

	public virtual void InitByJson(string param){
		
	}
}
