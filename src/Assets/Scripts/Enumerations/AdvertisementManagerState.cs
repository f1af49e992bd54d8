/*
 * Three advertisement manager states, numbered 0 to 2, with AdFree last.
 */
namespace Assets.Scripts.Enumerations
{
    public enum AdvertisementManagerState
    {
        HomeAd,
        RealAd,
        AdFree
    }
}
