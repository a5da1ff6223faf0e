/*
 * Singleton hub for process nodes. ReadJson splits a JSON array and builds each element through
 * ProcessFactory, parenting the node under this object. Each node is renamed from its "name" key
 * and, when "id" is present, registered in nodeDict so GetByID can find it. Events and conditions
 * are built and parented the same way but are not registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcessManager : MonoBehaviour {

	// single object
	public static ProcessManager instance;

	// all nodes
	public DictSO nodeDict = new DictSO();



	public ProcessManager(){
	}

	// for impliment singleton.
	// create before use.
	public static ProcessManager GetInstance()
	{
		//single pattern create
		if (instance == null){
			// Created lazily on the first call, on a new GameObject named ProcessManager.
			instance = new GameObject("ProcessManager").AddComponent<ProcessManager>();
		}
		return instance;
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


	public ProcessNode GetByID(string id){
		
		if (!nodeDict.ContainsKey (id)) {
			return null;
		}
		return (ProcessNode)nodeDict [id];
	}



	public void AddToDict(string id, ProcessNode node){
		
		nodeDict.Add (id, node);

		//rename prefab
		node.gameObject.name = id+"_"+node.gameObject.name;

	}

	public void ReadJson(string jsonArray){

		List<object> jsonObjs = DictSO.ListByJson (jsonArray);

		foreach (object process in jsonObjs) {
			CreateNodeByJson (process.ToString ());
		}
		
	}



	public ProcessNode CreateNodeByJson(string json){
		ProcessNode node = ProcessFactory.CreateNodeByJson (json);

		node.gameObject.transform.SetParent (gameObject.transform);

		DictSO tmpDictSO = DictSO.Json (json);

		if(tmpDictSO.ContainsKey("name")){
			node.name = tmpDictSO["name"].ToString();
		}
		
		// Runs after the JSON name is applied, so the id prefix is added to that name.
		if(tmpDictSO.ContainsKey("id")){
			AddToDict( tmpDictSO["id"].ToString(), node );
		}

		return node;

	}


	public ProcessEvent CreateEventByJson(string json){
		ProcessEvent ev = ProcessFactory.CreateEventByJson (json);

		ev.gameObject.transform.SetParent (gameObject.transform);

		return ev;

	}


	public ProcessCondition CreateConditionByJson(string json){
		ProcessCondition ev = ProcessFactory.CreateConditionByJson (json);

		ev.gameObject.transform.SetParent (gameObject.transform);

		return ev;

	}


}
