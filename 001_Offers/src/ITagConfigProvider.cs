/// <summary>
/// Looks up typed objects by tag; the Try form reports whether one exists.
/// </summary>
public interface ITagConfigProvider
{
    bool TryGetObjectByTag<T>(string tag, out T value);
    T GetObjectByTag<T>(string tag);
}
