/*
 * Four sound kinds, numbered 0 to 3 in declared order.
 */
namespace Assets.Scripts.Enumerations
{
    public enum SoundType
    {
        Goal,
        Kick,
        Shot,
        Whistle
    }
}
