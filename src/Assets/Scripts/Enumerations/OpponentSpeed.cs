/*
 * Three speed settings numbered 0 to 2, Slow being the default.
 */
namespace Assets.Scripts.Enumerations
{
    public enum OpponentSpeed
    {
        Slow,
        Normal,
        Fast
    }
}
