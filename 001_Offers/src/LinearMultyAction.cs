/// <summary>
/// Runs its actions in order, each after the previous one has finished.
/// </summary>
public class LinearMultyAction : ExecutingAction
{
    private readonly ExecutingAction[] actions;

    public LinearMultyAction(params ExecutingAction[] actions)
    {
        this.actions = actions;
    }

    public override void Execute()
    {
        ExecuteFrom(0);
    }

    private void ExecuteFrom(int index)
    {
        if (index == actions.Length)
        {
            InvokeNextActions();
            return;
        }
        actions[index].AddNextAction(new FunctionalityAction(() => ExecuteFrom(index + 1)));
        actions[index].Execute();
    }
}
