using UnityEngine;

/// <summary>
/// Opens the store's pages: the publisher's games and this game.
/// </summary>
public static class AGameUtils
{
    public static void moreAppsLink()
    {
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public static void rateUsLink()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
