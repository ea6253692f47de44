/*
 * Plugin entry point that the platform calls to install and uninstall the theme and to find its
 * configuration page. Installation first stores two bundled images as pictures and saves a
 * CarHavenSettings record that points at them, with default colors and CSS. It then runs the
 * shared InstallPluginAsync helper and the base install. Uninstall hands the permission config
 * manager to the shared UninstallPluginAsync helper before the base uninstall. GetPluginResources
 * supplies the locale keys and English texts that the admin menu, the configuration model and the
 * views look up.
 */
using System;
using Nop.Core;
using Nop.Core.Domain.Media;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Media;
using Nop.Services.Plugins;
using Nop.Services.Stores;
using WelviNor.Plugin.Misc.Core.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelviNor.Plugin.Theme.CarHaven
{
    public class CarHavenPlugin : BasePlugin, IWelviNorPlugin
    {
        #region Fields

        private readonly ISettingService _settingService;
        /// <summary>
        /// Gives the store location used to build the absolute configuration URL.
        /// </summary>
        private readonly IWebHelper _webHelper;
        private readonly IPictureService _pictureService;
        /// <summary>
        /// Maps the plugin's content folder to a physical path and reads the bundled image files
        /// from it.
        /// </summary>
        private readonly INopFileProvider _fileProvider;

        #endregion

        #region Ctor

        public CarHavenPlugin(ISettingService settingService,
            IWebHelper webHelper,
            INopFileProvider nopFileProvider,
            IPictureService pictureService)
        {
            _settingService = settingService;
            _webHelper = webHelper;
            _fileProvider = nopFileProvider;
            _pictureService = pictureService;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Each image is read from disk and inserted through the picture service with a PNG MIME
        /// type, and only the Id of the returned picture is kept in the settings. For example, if
        /// inserting the logo yields picture 57, HeaderLogoPictureId becomes 57. Any exception from
        /// a read or an insert leaves the method before SaveSettingAsync runs, so no settings are
        /// stored.
        /// </summary>
        private async Task CreateSampleDataAsync()
        {
            // Resolves the app-relative content folder to a physical directory, and each image
            // file name is combined with it.
            var sampleImagesPath = _fileProvider.MapPath("~/Plugins/WelviNor.Plugin.Theme.CarHaven/Content/");

            // Colors come from CarHavenDefaults, the footer cards are shown and the designer
            // credit stays visible. CustomCss starts as an empty body rule spread over two lines.
            var settings = new CarHavenSettings
            {
                FooterSupportedCardsPictureId = (await _pictureService.InsertPictureAsync(await _fileProvider.ReadAllBytesAsync
                    (_fileProvider.Combine(sampleImagesPath, "footer-card-icons.png")), MimeTypes.ImagePng, "footer-cards")).Id,

                HeaderLogoPictureId = (await _pictureService.InsertPictureAsync(await _fileProvider.ReadAllBytesAsync
                    (_fileProvider.Combine(sampleImagesPath, "car-haven-logo.png")), MimeTypes.ImagePng, "footer-logo")).Id,

                ShowSupportedCardsAtFooter = true,
                HideDesignedByWelviNorAtFooter = false,
                SecondaryThemeColor = CarHavenDefaults.SecondaryThemeColor,
                PrimaryThemeColor = CarHavenDefaults.PrimaryThemeColor,
                CustomCss = "body {" + Environment.NewLine + "}"
            };

            // Saving comes last, so the pictures already exist when their ids are persisted.
            await _settingService.SaveSettingAsync(settings);
        }
        #endregion

        #region Methods

        public override string GetConfigurationPageUrl()
        {
            return $"{_webHelper.GetStoreLocation()}Admin/CarHaven/Configure";
        }

        /// <summary>
        /// Sample pictures and settings are created before the shared install helper and the base
        /// install run, so both of those steps run with the settings already stored.
        /// </summary>
        public override async Task InstallAsync()
        {
            await CreateSampleDataAsync();
            await this.InstallPluginAsync<CarHavenPlugin>();

            await base.InstallAsync();
        }

        /// <summary>
        /// The permission config manager is passed so the shared helper receives this theme's
        /// permission definitions.
        /// </summary>
        public override async Task UninstallAsync()
        {
            await this.UninstallPluginAsync<CarHavenPlugin>(new CarHavenPermissionConfigManager());

            await base.UninstallAsync();
        }

        /// <summary>
        /// Maps each locale resource key to its English text. Placeholders such as {0} are filled
        /// by the caller when formatting, so Picture of {0} with Jeep yields Picture of Jeep. Keys
        /// must match the lookup strings exactly, and both Welvinor and WelviNor casings appear
        /// among them. ConfigurationModel labels SecondaryThemeColor through the PrimaryGreenDark
        /// key, so renaming a key here without updating its users leaves them without this text.
        /// </summary>
        public IDictionary<string, string> GetPluginResources()
        {
            return new Dictionary<string, string>
            {
                ["Admin.WelviNor.Theme.CarHaven.Menu.CarHaven"] = "Car Haven",
                ["Admin.WelviNor.Theme.CarHaven.Menu.Configuration"] = "Configuration",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.CategoryEvenColor"] = "Category even color",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.CategoryEvenColor.Hint"] = "Choose a color for even category.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryGreenLight"] = "theme Light",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryGreenLight.Hint"] = "Choose light color for theme.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryThemeColor"] = "Primary theme color",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryThemeColor.Hint"] = "Choose primary color for theme.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryGreenDark"] = "Secondary theme color",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.PrimaryGreenDark.Hint"] = "Choose dark color for theme.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.CustomCss"] = "Custom CSS",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.CustomCss.Hint"] = "Write custom CSS for your site.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HideDesignedByWelviNorAtFooter"] = "Footer. Hide \"designed by welviNor\"",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HideDesignedByWelviNorAtFooter.Hint"] = "Footer. Check to hide \"designed by welviNor\" at footer.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowLogoAtHeader"] = "Header. Show logo",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowLogoAtHeader.Hint"] = "Header. Check to show logo at header.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HeaderLogoPictureId"] = "Header. Logo",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.HeaderLogoPictureId.Hint"] = "Header. Logo to display at header.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowSupportedCardsAtFooter"] = "Footer. Show supported cards",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowSupportedCardsAtFooter.Hint"] = "Footer. Check to show supported cards at footer.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.FooterSupportedCardsPictureId"] = "Footer. Supported cards picture",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.FooterSupportedCardsPictureId.Hint"] = "Footer. Select footer supported cards picture.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowSupportedCardsInProductDetailsPage"] = "Product details page. Show supported cards",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.Fields.ShowSupportedCardsInProductDetailsPage.Hint"] = "Product details page. Check to show supported cards in product details page.",

                ["Admin.WelviNor.Theme.CarHaven.Configuration"] = "Car haven theme settings",

                ["Admin.WelviNor.Theme.CarHaven.Configuration.TabTitle.Color"] = "Color",
                ["Admin.WelviNor.Theme.CarHaven.Configuration.TabTitle.General"] = "General",

                ["WelviNor.Theme.CarHaven.Picture.AlterText"] = "Picture of {0}",
                ["WelviNor.Theme.CarHaven.Picture.Title"] = "Picture of {0}",

                ["WelviNor.Theme.CarHaven.FooterSupportedCards.AlterText"] = "Supported cards",
                ["WelviNor.Theme.CarHaven.FooterSupportedCards.Title"] = "Supported cards",

                ["WelviNor.Theme.CarHaven.FooterLogo.AlterText"] = "Logo of {0}",
                ["WelviNor.Theme.CarHaven.FooterLogo.Title"] = "Logo of {0}",

                ["Welvinor.Theme.CarHaven.ProductBox.BuyNow"] = "Buy Now",
                ["Welvinor.Theme.CarHaven.ProductBox.CompareProduct"] = "Compare",

                ["Welvinor.Theme.CarHaven.HeaderLinks.UserToggle"] = "User",

                ["Welvinor.Theme.CarHaven.ProductBox.Sku"] = "Sku",
            };
        }
        #endregion
    }
}
