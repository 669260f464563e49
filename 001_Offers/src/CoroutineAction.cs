using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine on the given behaviour and goes on when it has ended.
/// </summary>
public class CoroutineAction : ExecutingAction
{
    private readonly MonoBehaviour context;
    private readonly IEnumerator coroutine;

    public CoroutineAction(MonoBehaviour context, IEnumerator coroutine)
    {
        this.context = context;
        this.coroutine = coroutine;
    }

    public override void Execute()
    {
        context.StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        yield return context.StartCoroutine(coroutine);
        InvokeNextActions();
    }
}
