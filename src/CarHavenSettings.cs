/*
 * Stored theme settings, read and written through the setting service. The two picture fields hold
 * picture ids, and the install step fills all seven values.
 */
using Nop.Core.Configuration;

namespace WelviNor.Plugin.Theme.CarHaven
{
    public class CarHavenSettings : ISettings
    {
        public string PrimaryThemeColor { get; set; }
        public string SecondaryThemeColor { get; set; }
        public string CustomCss { get; set; }
        public bool HideDesignedByWelviNorAtFooter { get; set; }
        public int HeaderLogoPictureId { get; set; }
        public bool ShowSupportedCardsAtFooter { get; set; }
        public int FooterSupportedCardsPictureId { get; set; }
    }
}
