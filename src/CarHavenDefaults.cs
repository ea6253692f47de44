/*
 * Holds the plugin system name and the default colors that install writes into the sample
 * settings.
 */
using Nop.Core;

namespace WelviNor.Plugin.Theme.CarHaven
{
    public static class CarHavenDefaults
    {
        public static string SystemName => "WelviNor.Plugin.Theme.CarHaven";
        public static string PrimaryThemeColor => "#f05e25";
        public static string SecondaryThemeColor => "#df4b11";

    }
}
