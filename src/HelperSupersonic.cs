/// <summary>
/// The keys the Supersonic rewarded videos and offerwall are started with.
/// </summary>
public static class HelperSupersonic
{
    public static string appKey = "sample-supersonic-app-key";
    public static string uniqueUserId = "sample-user";
}
