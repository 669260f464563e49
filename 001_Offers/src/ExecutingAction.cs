using System.Collections.Generic;

/// <summary>
/// A step that runs and, once finished, runs the actions queued after it.
/// </summary>
public abstract class ExecutingAction
{
    private readonly List<ExecutingAction> nextActions = new List<ExecutingAction>();

    public bool Finished { get; private set; }

    public virtual void Execute()
    {
        InvokeNextActions();
    }

    public void AddNextAction(ExecutingAction action)
    {
        nextActions.Add(action);
    }

    protected void InvokeNextActions()
    {
        Finished = true;
        foreach (var action in nextActions.ToArray())
        {
            action.Execute();
        }
    }
}
