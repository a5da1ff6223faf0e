/*
 * Lowers leftTime by each frame's delta time and, while listening, calls complete and then Pause
 * once it reaches zero or below. Both _begin and _reset restart the countdown from timeToWait,
 * which InitByJson can set from a "time" entry.
 */
using System;
using UnityEngine;

public class ProcessCondition_WaitTime : ProcessCondition
{
    public float timeToWait = 1;
    float leftTime = 1;


    private  void Update()
    {
        leftTime -= Time.deltaTime;
        CheckIfComplete();
    }

    public override void CheckIfComplete()
    {
        if(isListening)
        {
            if (leftTime > 0)
                return;
            complete();
            Pause();
        }                
    }

    protected override void _begin()
    {
        Reset();
        leftTime = timeToWait;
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
        leftTime = timeToWait;
    }

    public override void InitByJson(string param)
    {
        DictSO paramDict = DictSO.Json(param);
        if (paramDict.ContainsKey("time"))
        {
            tryInitTime(paramDict);
        }        
    }

    void tryInitTime(DictSO data)
    {
        // If float.Parse rejects the "time" value, the error is ignored and timeToWait keeps its
        // previous value, which is 1 by default.
        try
        {
            string time = data["time"].ToString(); 
            timeToWait = float.Parse(time);
        }
        catch(Exception)
        {
            
        }
    }
}
