/*
 * A buff skeleton that returns early unless the timing tag matches, and otherwise does nothing.
 */
using UnityEngine;

public class BuffData_Template : BuffData
{
    public void Update()
    {

    }

	public override void Buff(string timingTag, DictSO args) {
        if (timingTag != this.timingTag)
        {
            return;
        }
	}
}
