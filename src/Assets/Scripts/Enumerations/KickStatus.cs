/*
 * Kick outcome values; Unknown is 0, so it is the default.
 */
namespace Assets.Scripts.Enumerations
{
    public enum KickStatus
    {
        Unknown,
        Recaptured,
        Skipped
    }
}
