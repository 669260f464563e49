/// <summary>
/// Names the store an Android build targets, chosen in Configuration.
/// </summary>
public enum AndroidPlatform
{
    Google,
    Amazon,
}
