/*
 * Pairs an AssetBundle name with a PrefabName; both start null.
 */
namespace Slots.GameFlow
{
    public class SplashData
    {
        public string AssetBundle { get; set; }
        public string PrefabName { get; set; }
    }
}
