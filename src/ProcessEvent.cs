using UnityEngine;

/// <summary>
/// Base class for scripted steps. Begin, End and InitByJson do nothing unless overridden.
/// </summary>
public class ProcessEvent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public virtual void Begin()
    {
        

    }

    public virtual void End()
    {
        

    }

    public virtual void InitByJson(string json)
    {

    }
}
