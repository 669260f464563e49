/*
 * Kinds of lobby portal: normal, secret, and secret once unlocked.
 */
namespace HybridLobby
{
    public enum PortalType
    {
        Normal,
        Secret,
        SecretUnlocked
    }
}
