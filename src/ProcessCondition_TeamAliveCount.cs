/*
 * Each frame while listening, counts the members of one named team that IsAliveOnBoard reports as
 * alive, and calls complete when that count passes the comparison against count. The team manager
 * is fetched in _begin, so until then every check returns early.
 */
using JetBrains.Annotations;
using UnityEngine;

public class ProcessCondition_TeamAliveCount : ProcessCondition
{
    /// <summary>
    /// Accepted values are &gt;, &gt;=, &lt;, &lt;=, == and !=; any other string makes compare
    /// return false, so the condition never completes.
    /// </summary>
    public string comparer = "==";
    public string teamName ;
    public int count;

    TeamManager teamMng;

    // Update is called once per frame
    void Update()
    {
        CheckIfComplete();
    }

    public override void CheckIfComplete()
    {
        if(isListening)
        {
            int current = 0;
            // teamMng stays null until _begin runs, so checks made before then return without
            // doing anything.
            if (teamMng == null)
                return;
            if (teamMng[teamName] == null)
                return;
            foreach (CharacterObj chessObj in teamMng[teamName].chessList)
            {
                if (chessObj.IsAliveOnBoard())
                    current++;
            }
            // For example, with comparer "<=" and count 0, this completes once no team member is
            // alive on the board.
            if (compare(current,count,comparer))
            {
                complete();
            }
            
        }
    }

    protected override void _begin()
    {
        teamMng = BattleDirector.GetInstance().GetTeamManager();
    }

    protected override void _pause()
    {
    }

    protected override void _resume()
    {
    }

    protected override void _end()
    {
    }

    protected override void _reset()
    {
    }

    public override void InitByJson(string param)
    {
        DictSO paramDict = DictSO.Json(param);
        if (paramDict.ContainsKey("teamName"))
        {
            teamName = paramDict["teamName"].ToString();
        }
        if (paramDict.ContainsKey("count"))
        {
            count = int.Parse(paramDict["count"].ToString());
        }
        if (paramDict.ContainsKey("comparer"))
        {
            comparer = paramDict["comparer"].ToString();
        }
    }

    bool compare(int a, int b, string comparer)
    {
        switch(comparer)
        {
            case ">": 
                return a > b;
            case ">=":
                return a >= b;
            case "<":
                return a < b;
            case "<=":
                return a <= b;
            case "==":
                return a == b;
            case "!=":
                return !(a == b);
        }
        return false;
    }
}
