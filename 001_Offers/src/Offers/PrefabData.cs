/*
 * Describes a prefab in an asset bundle. Equality and the hash use only the bundle URL, so entries
 * that differ only in version or prefab name compare equal.
 */
using System;

namespace Offers
{
	public class PrefabData : IEquatable<PrefabData>
	{
		public string aseetBundleUrl;
		public int aseetBundleVersion;
		public string prefabName;

		public bool Equals(PrefabData other)
		{
			return other != null && aseetBundleUrl.Equals(other.aseetBundleUrl);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PrefabData);
		}

		public override int GetHashCode()
		{
			return aseetBundleUrl.GetHashCode();
		}
	}
}
