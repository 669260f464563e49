/*
 * Nulls Configuration's static instance field and clears Analytic.Events, then creates the core
 * managers, each active on its own object named after its type.
 */
using System.Reflection;
using UnityEngine;

public partial class Scene
{
    partial void BuildCore()
    {
        typeof(Configuration).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Analytic.Events.Clear();
        Create<ApplicationManager>("ApplicationManager");
        Create<ResourcesManager>("ResourcesManager");
        Create<SlibBridge>("SlibBridge");
        Create<ScenesManager>("ScenesManager");
        Create<AudioManager>("AudioManager");
    }
}
