/*
 * Tilt direction values; None is 0 and thus the default.
 */
namespace Assets.Scripts.Enumerations
{
    public enum TiltMode
    {
        None,
        Left,
        Right
    }
}
