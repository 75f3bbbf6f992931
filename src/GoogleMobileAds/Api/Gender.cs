/*
 * Gender values for an ad request, where Unknown = 0 is the default.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
