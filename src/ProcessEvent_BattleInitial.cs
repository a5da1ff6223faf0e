/*
 * When the event begins, sets up the battle base through BattleDirector and gives the battle
 * controller the lists of controllable and AI team names. InitByJson fills those lists from JSON
 * array entries, using one parser per list. Each parser catches its own errors, so a bad list does
 * not stop the other from loading.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessEvent_BattleInitial : ProcessEvent
{
    public Vector2 min = new Vector2();
    public Vector2 max = new Vector2(5,5);
    public List<string> controlAbleTeamList = new List<string>();

    public List<string> aiTeamList = new List<string>();
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Begin()
    {
        BattleDirector battleDirector = BattleDirector.GetInstance();
        battleDirector.InitBase();
        battleDirector.GetBattleCtrl().controlAbleTeamList = controlAbleTeamList;
        battleDirector.GetBattleCtrl().aiTeamList = aiTeamList;
    }

    public override void End()
    {

    }

    public override void InitByJson(string param)
    {
        DictSO paramDict = DictSO.Json(param);
        if (paramDict.ContainsKey("controlAbleTeamList"))
        {
            tryInitControlAbleTeamList(paramDict);
        }
        if (paramDict.ContainsKey("aiTeamList"))
        {
            tryInitAITeamList(paramDict);
        }
    }

    void tryInitControlAbleTeamList(DictSO data)
    {
        try
        {
            string  lists = data["controlAbleTeamList"].ToString();
            List<object> teamList = DictSO.ListByJson(lists);
            foreach (object team in teamList)    
            {
                // Each element is converted with ToString and appended after any names already in
                // the list, so calling InitByJson twice duplicates entries.
                controlAbleTeamList.Add(team.ToString());
            }
        }
        catch(Exception)
        {
            // If parsing fails partway, names added before the failure stay in the list and only
            // this log line marks the error.
            Debug.Log("[ProcessEvent_BattleInitial] : InitByJson controlAbleTeamList error");
        }
    }
    void tryInitAITeamList(DictSO data)
    {
        try
        {
            string lists = data["aiTeamList"].ToString();
            List<object> teamList = DictSO.ListByJson(lists);
            foreach (object team in teamList)
            {
                aiTeamList.Add(team.ToString());
            }
        }
        catch (Exception)
        {
            Debug.Log("[ProcessEvent_BattleInitial] : InitByJson aiTeamList error");
        }
    }

}
