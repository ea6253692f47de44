/*
 * Admin form model for the theme settings, mapped to and from CarHavenSettings. Each setting has a
 * companion flag with the _OverrideForStore suffix. ActiveStoreScopeConfiguration holds the store
 * being edited, and the mapper leaves it unset when filling the model. Labels come from resource
 * keys defined in GetPluginResources, and UIHint picks the Color or Picture editor template.
 */
using System.ComponentModel.DataAnnotations;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace WelviNor.Plugin.Theme.CarHaven.Areas.Admin.Models
{
    public record ConfigurationModel : BaseNopModel, ISettingsModel
    {
        #region Properties

        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryThemeColor")]
        [UIHint("Color")]
        public string PrimaryThemeColor { get; set; }
        public bool PrimaryThemeColor_OverrideForStore { get; set; }

        /// <summary>
        /// Labelled through the PrimaryGreenDark key, whose text reads Secondary theme color.
        /// </summary>
        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryGreenDark")]
        [UIHint("Color")]
        public string SecondaryThemeColor { get; set; }
        public bool SecondaryThemeColor_OverrideForStore { get; set; }

        /// <summary>
        /// CustomCss carries no UIHint, so it uses the default editor for a string.
        /// </summary>
        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.CustomCss")]
        public string CustomCss { get; set; }
        public bool CustomCss_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HideDesignedByWelviNorAtFooter")]
        public bool HideDesignedByWelviNorAtFooter { get; set; }
        public bool HideDesignedByWelviNorAtFooter_OverrideForStore { get; set; }

        /// <summary>
        /// Holds a picture id from the picture service, which is how install sets it.
        /// </summary>
        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HeaderLogoPictureId")]
        [UIHint("Picture")]
        public int HeaderLogoPictureId { get; set; }
        public bool HeaderLogoPictureId_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowSupportedCardsAtFooter")]
        public bool ShowSupportedCardsAtFooter { get; set; }
        public bool ShowSupportedCardsAtFooter_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.WelviNor.Theme.CarHaven.Configuration.Fields.FooterSupportedCardsPictureId")]
        [UIHint("Picture")]
        public int FooterSupportedCardsPictureId { get; set; }
        public bool FooterSupportedCardsPictureId_OverrideForStore { get; set; }

        /// <summary>
        /// Not present on CarHavenSettings, and the settings-to-model map ignores it.
        /// </summary>
        public int ActiveStoreScopeConfiguration { get; set; }

        #endregion
    }
}
