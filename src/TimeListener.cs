/*
 * Pairs a time with callbacks and compares by time, so sorting puts the earliest listener first.
 */
using UnityEngine;
using Util;
using System;


public class TimeListener : IComparable{

	public string name;

    public float time = 0;
    /// <summary>
    /// Starts with an empty delegate so Call works with no subscribers.
    /// </summary>
    public event Action onTime = delegate { };
    public TimeListener(float time, Action onTime) {
        this.time = time;
        this.onTime += onTime;
    }

    public int CompareTo(System.Object b) {
        return this.time.CompareTo(((TimeListener)b).time);
    }

    public void Call() {
        this.onTime();
    }

}
