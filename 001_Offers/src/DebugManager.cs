/*
 * Singleton holding one inspector-serialized string array, debugPrefabs, and no behaviour.
 */
using UnityEngine;

public class DebugManager : BaseGenericSingleton<DebugManager>
{
    [SerializeField]
    protected string[] debugPrefabs;
}
