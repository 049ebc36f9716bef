// Stand-in for the ad plug-in setup (AdSetting): only says that a banner would show.
using System;

public static class AdSetting {
    public static void Initialize() {
    }

    public static void ShowBanner() {
        Console.WriteLine("[Banner] show banner");
    }
}
