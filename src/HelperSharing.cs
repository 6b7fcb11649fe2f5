using UnityEngine;

/// <summary>
/// Native sharing stand-in: nothing can be shared here, so a share is kept in lastShare and
/// printed.
/// </summary>
public static class HelperSharing
{
    public static string lastShare;

    private static bool _attachScreenShot;

    public static void AttachScreenShot(bool attach)
    {
        _attachScreenShot = attach;
    }

    public static void ShareClicked(bool withUrl, bool withScore)
    {
        lastShare = "share url:" + withUrl + " score:" + withScore + " screenshot:" + _attachScreenShot;
        Debug.Log(lastShare);
    }
}
