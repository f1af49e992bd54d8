/*
 * Four rod kinds, numbered 0 to 3 in declared order.
 */
namespace Assets.Scripts.Enumerations
{
    public enum RodType
    {
        Goalkeeper,
        Defender,
        Middledefender,
        Forward
    }
}
