// Stand-in for UnityHelper, the native bridge to the ad, billing, Game Center and share services:
// each call prints what it was asked. A video ad reports itself watched. Billing answers unpaid:
// it never raises onGroupLayerButton nor writes the purchase key.
using System;

public static class UnityHelper
{
    public static Action onVdioAdDone;
    public static Action onVdioAdDone1;
    public static Action onGroupLayerButton;

    static void Say(string what) => Console.WriteLine("UnityHelper: " + what);

    public static void Unity_BannerAD() => Say("show banner ad");
    public static void Unity_CloseBannerAD() => Say("close banner ad");
    public static void Unity_PopAD() => Say("pop-up ad");
    public static void Unity_PromoteHT() => Say("promotion");
    public static void Unity_GetVideoAD() => Say("load video ad");

    /// <summary>Tag 0 reports through onVdioAdDone, tag 1 through onVdioAdDone1.</summary>
    public static void Unity_PlayVideoAD(int tag)
    {
        Say("play video ad " + tag + ", watched");
        (tag == 1 ? onVdioAdDone1 : onVdioAdDone)?.Invoke();
    }

    public static void Unity_GameCenterUploadTheScore(string score) => Say("upload score " + score);
    public static void Unity_GameCenteCall() => Say("open Game Center");
    public static void Unity_ShareCircle(string score) => Say("share best score " + score);
    public static void Unity_Billing(string productId) => Say("buy " + productId + ": unpaid");
    public static void Unity_Restore() => Say("restore purchases: none");
}
