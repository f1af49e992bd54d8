/*
 * Defines three play styles and five ClassicPlayStyleMode levels, each numbered from 0.
 */
namespace Assets.Scripts.Enumerations
{
    public enum GamePlayStyle
    {
        Arcade,
        Classic,
        NonJuggle
    }

    public enum ClassicPlayStyleMode
    {
        Beginner,
        Advanced,
        Master,
        Expert,
        God
    }
}
