/*
 * Base component for board pieces. It holds their status, id, map and free-form otherArgs, and
 * offers empty virtual hooks (GetArgs returns null) for subclasses to override.
 */
using System;
using UnityEngine;

public class ChessObj : MonoBehaviour
{
    protected bool isDebug;

    public ChessStatus status;
    public String id;
    public MapObj map;
    /// <summary>
    /// Subclasses copy these entries into GetArgs, and CharacterObj also reads "lookAt" from here.
    /// </summary>
    public DictSO otherArgs = new DictSO();

    protected void log(object log) {
        if (isDebug) {
            Debug.Log(log);
        }
    }
    public virtual void Action(DictSO request)
    {
    }

    public virtual void Hurt(DictSO request)
    {

    }

    public virtual void Dead()
    {

    }

    public virtual void MoveTo(Vector3 position)
    {

    }

    public virtual DictSO GetArgs()
    {
        return null;
    }

    public virtual MapObj GetMap()
    {
        return map;
    }

    public virtual void SetMap(MapObj map)
    {
        this.map = map;
    }

    public virtual void Active()
    {

    }

    public virtual void Deactive()
    {

    }


}
