using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
    /// <summary>
    /// A bundle the game knows by Name and loads from Path; lists of them sort by Name.
    /// </summary>
    [Serializable]
    public class AssetBundleData : IComparable
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public virtual string GetBundlePath()
        {
            return Path;
        }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(Name, ((AssetBundleData) obj).Name);
        }
    }
}
