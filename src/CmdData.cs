/// <summary>
/// Base command holding an args dictionary, with empty Do, Undo and Cancel hooks that subclasses
/// override.
/// </summary>
public class CmdData
{
    public DictSO args = new DictSO();

    public void Update()
    {
    }

    public virtual void Do(){}

    public virtual void Undo(){}

    public virtual void Cancel(){}
}
