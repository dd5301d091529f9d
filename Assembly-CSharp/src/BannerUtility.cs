public static class BannerUtility
{
    /// <summary>
    /// BannerInfo.Type: 0 opens an activity, 1 an address.
    /// </summary>
    public enum BannerType
    {
        ACTIVITY = 0,
        OPENURL = 1
    }
}
