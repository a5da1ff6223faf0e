/*
 * Buffs attached to a character. Each holds an owner, extra args and a timingTag, and the
 * subclasses shown act only when Buff is called with a matching tag. GetUserArgs accepts either a
 * user-args dictionary or a whole request. BuffData_RateAttribute scales one named entry of the
 * user args. BuffData_Sheild zeroes the power of incoming actions until its uses run out, and a
 * new shield removes itself if its owner already has one.
 */
using UnityEngine;

public class BuffData : MonoBehaviour
{
    public CharacterObj owner;
    public DictSO otherArgs = new DictSO();
    public string timingTag;

    public void Update()
    {
    }

    public virtual void Buff(string timingTag, DictSO args)
    {
    }

    public virtual void OnAdd()
    {
    }

    public virtual void OnRemove()
    {
    }

    protected DictSO GetUserArgs(DictSO requestOrArgs)
    {
        // "owner" is tested first, so a dictionary holding both keys is treated as user args.
        if (requestOrArgs.ContainsKey("owner"))
        {
            return requestOrArgs;
        }
        else if (requestOrArgs.ContainsKey("userArgs"))
        {
            return (DictSO) requestOrArgs["userArgs"];
        }
        return null;
    }
}

/*
	按比例修改使用者参数中的属性.
	attributeName:属性名.
	rate:等乘比例.
 */
public class BuffData_RateAttribute : BuffData
{
    public string attributeName = "_undefined";
    public float rate = 1;

	public void Update()
	{
	}

    public override void Buff(string timingTag, DictSO requestOrArgs)
    {
        if (timingTag != this.timingTag)
        {
            return;
        }
        // "_undefined" is the default name and makes the buff do nothing.
        if (attributeName == "_undefined")
        {
            return;
        }
        DictSO userArgs = GetUserArgs(requestOrArgs);
        if (userArgs == null)
        {
            return;
        }
        if (!userArgs.ContainsKey(attributeName))
        {
            return;
        }
        // Parsing through ToString accepts ints or floats, and the result is written back as a
        // float. Example: atk 3 with rate 1.5 becomes 4.5.
        userArgs[attributeName] = float.Parse(userArgs[attributeName].ToString()) * this.rate;
    }
}

/**
 * 护盾buff.
 * 
 * 抵挡若干次技能伤害, 次数用完后移除.
 */
public class BuffData_Sheild : BuffData
{
	public GameObject fxPrefab;
	public GameObject fxObj;

	public int defenceTimes = 1;

    public void Update()
    {
    }

    public override void Buff(string timingTag, DictSO args)
    {
        if (timingTag != this.timingTag)
        {
            return;
        }
        // At zero uses the shield is inert. With the default of 1, the first blocked action also
        // removes the shield.
        if (defenceTimes == 0)
		{
			return;
		}
		if (!args.ContainsKey("action"))
		{
			return;
		}
		ActionData actionData = (ActionData) args["action"];
		// Sets power on the action object itself rather than on an entry of the request.
		actionData.power = 0;
        defenceTimes --;
        if (defenceTimes <= 0)
        {
            owner.RemoveBuff(this);
        }
    }

	public override void OnAdd()
	{
        foreach (var buff in owner.buffList)
        {
            // The new shield removes itself and keeps the existing one. Returning here also skips
            // creating its effect.
            if (buff is BuffData_Sheild && buff != this)
            {
                this.owner.RemoveBuff(this);
                return;
            }
        }

        if (this.fxPrefab != null)
        {
            this.fxObj = GameObject.Instantiate(this.fxPrefab);
            this.fxObj.transform.position = this.owner.model.transform.position;
            // Parenting to the model makes the effect follow the character.
            this.fxObj.transform.SetParent(this.owner.model.transform);
        }
	}


	public override void OnRemove()
	{
        GameObject.Destroy(this.fxObj);
	}
}
