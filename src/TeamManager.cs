/*
 * Lazily creates one TeamObj per team id, on its own GameObject named after the id, and caches it;
 * repeat ids through the indexer or GetOrCreateTeam return the cached team.
 */
using UnityEngine;
using Util;

public class TeamManager : MonoBehaviour {

    public DictSO teamDict = new DictSO();

    public TeamObj this[string teamId] {
        get { return GetOrCreateTeam(teamId); }
    }


    public TeamObj GetOrCreateTeam(string teamId) {
        if (teamDict.ContainsKey(teamId)) {
            return (TeamObj)teamDict[teamId];
        }
        else {

            GameObject obj = new GameObject(teamId);
            TeamObj team = obj.AddComponent<TeamObj>();

            team.id = teamId;

            teamDict.Add(teamId, team);

            return team;
        }
    }




}
