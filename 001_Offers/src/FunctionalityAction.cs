using System;

/// <summary>
/// Runs a function and goes on at once.
/// </summary>
public class FunctionalityAction : ExecutingAction
{
    private readonly Action action;

    public FunctionalityAction(Action action)
    {
        this.action = action;
    }

    public override void Execute()
    {
        action();
        InvokeNextActions();
    }
}
