/*
 * Serves the admin configuration page for the CarHaven theme and turns its colour and custom CSS
 * settings into a per-store stylesheet. The GET action loads the settings for the active store
 * scope and marks which values the chosen store overrides. The POST action saves each value as a
 * shared default or a store override, clears the settings cache, rewrites the stylesheet file of
 * every affected store, and then evicts cached top-menu models. Both actions return the
 * access-denied view unless the caller holds the CarHaven manage permission.
 */
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Domain.Stores;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Logging;
using Nop.Services.Messages;
using Nop.Services.Security;
using Nop.Services.Stores;
using WelviNor.Plugin.Misc.Core.Controllers;
using WelviNor.Plugin.Misc.Core.Filters;
using WelviNor.Plugin.Theme.CarHaven.Areas.Admin.Models;
using WelviNor.Plugin.Theme.CarHaven.Infrastructure.Cache;
using Nop.Web.Areas.Admin.Infrastructure.Mapper.Extensions;

namespace WelviNor.Plugin.Theme.CarHaven.Areas.Admin.Controllers;

public class CarHavenController : WelviNorAdminController
{
    #region Fields

    private readonly IPermissionService _permissionService;
    private readonly ISettingService _settingService;
    private readonly IStoreContext _storeContext;
    private readonly ILocalizationService _localizationService;
    private readonly INotificationService _notificationService;
    private readonly ILogger _logger;
    private readonly IStoreService _storeService;
    private readonly INopFileProvider _nopFileProvider;
    private readonly IStaticCacheManager _staticCacheManager;

    #endregion

    #region Ctor

    public CarHavenController(IPermissionService permissionService,
        ISettingService settingService,
        IStoreContext storeContext,
        ILocalizationService localizationService,
        INotificationService notificationService,
        ILogger logger,
        IStoreService storeService,
        INopFileProvider nopFileProvider,
        IStaticCacheManager staticCacheManager)
    {
        _permissionService = permissionService;
        _settingService = settingService;
        _storeContext = storeContext;
        _localizationService = localizationService;
        _notificationService = notificationService;
        _logger = logger;
        _storeService = storeService;
        _nopFileProvider = nopFileProvider;
        _staticCacheManager = staticCacheManager;
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Store id 0 is the all-stores scope, so a change there can reach every store and each store's
    /// file is rebuilt; for example, scope 0 with stores 1 and 2 writes styles.default-1.css and
    /// styles.default-2.css, while scope 2 writes only styles.default-2.css.
    /// </summary>
    protected async Task UpdateCssFilesAsync(int storeId)
    {
        if (storeId == 0)
        {
            var stores = await _storeService.GetAllStoresAsync();
            foreach (var store in stores)
            {
                await UpdateCssFileAsync(store.Id);
            }
        }
        else
        {
            await UpdateCssFileAsync(storeId);
        }
    }

    /// <summary>
    /// Overwrites the whole file with freshly built text, creating it first if it is missing; any
    /// failure is logged and not rethrown, so the settings save still completes and reports
    /// success.
    /// </summary>
    protected async Task UpdateCssFileAsync(int storeId)
    {
        var cssText = await GetThemeColorCssTextAsync(storeId);
        var stylesPath = $"~/Themes/CarHaven/Content/css/styles.default-{storeId}.css";
        var fileSystemPath = _nopFileProvider.MapPath(stylesPath);

        try
        {
            if (!_nopFileProvider.FileExists(fileSystemPath))
            {
                _nopFileProvider.CreateFile(fileSystemPath);
            }

            await _nopFileProvider.WriteAllTextAsync(fileSystemPath, cssText, System.Text.Encoding.UTF8);
        }
        catch (Exception ex)
        {
            await _logger.ErrorAsync("Could not save or create " + fileSystemPath + " ", ex);
        }
    }

    /// <summary>
    /// Settings are loaded for the given store, so values that store does not override come from
    /// the shared default. Custom CSS is written first, followed by a :root block; for example,
    /// primary "#c00" and secondary "#333" yield "--theme-color: #c00;" and "--active-color:
    /// #333;". A null CustomCss adds nothing, because string concatenation treats null as empty.
    /// </summary>
    protected async Task<string> GetThemeColorCssTextAsync(int storeId)
    {
        var settings = await _settingService.LoadSettingAsync<CarHavenSettings>(storeId);
        
        return settings.CustomCss + Environment.NewLine +
            ":root { " + Environment.NewLine +
            "   --theme-color: " + settings.PrimaryThemeColor + ";" + Environment.NewLine +
            "   --active-color: " + settings.SecondaryThemeColor + ";" + Environment.NewLine +
            "}" + Environment.NewLine;
    }

    #endregion

    #region Methods

    public async Task<IActionResult> Configure()
    {
        if (!await _permissionService.AuthorizeAsync(CarHavenPermissionProvider.MANAGE_CAR_HAVEN))
            return AccessDeniedView();

        // Zero means the all-stores scope, in which case the loaded values are the shared
        // defaults.
        var storeId = await _storeContext.GetActiveStoreScopeConfigurationAsync();
        var carHavenSettings = await _settingService.LoadSettingAsync<CarHavenSettings>(storeId);

        var model = carHavenSettings.ToSettingsModel<ConfigurationModel>();
        model.ActiveStoreScopeConfiguration = storeId;
        // Override flags mean something only for a single store; at the all-stores scope there is
        // nothing to override, so the flags keep their default values.
        if (storeId > 0)
        {
            model.PrimaryThemeColor_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.PrimaryThemeColor, storeId);
            model.SecondaryThemeColor_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.SecondaryThemeColor, storeId);
            model.HideDesignedByWelviNorAtFooter_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.HideDesignedByWelviNorAtFooter, storeId);
            model.HeaderLogoPictureId_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.HeaderLogoPictureId, storeId);
            model.ShowSupportedCardsAtFooter_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.ShowSupportedCardsAtFooter, storeId);
            model.FooterSupportedCardsPictureId_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.FooterSupportedCardsPictureId, storeId);
            model.CustomCss_OverrideForStore = await _settingService.SettingExistsAsync(carHavenSettings, x => x.CustomCss, storeId);
        }

        return View(model);
    }

    [HttpPost]
    [EditAccess(false)]
    public async Task<IActionResult> Configure(ConfigurationModel model)
    {
        if (!await _permissionService.AuthorizeAsync(CarHavenPermissionProvider.MANAGE_CAR_HAVEN))
            return AccessDeniedView();

        var storeScope = await _storeContext.GetActiveStoreScopeConfigurationAsync();
        var carHavenSettings = await _settingService.LoadSettingAsync<CarHavenSettings>(storeScope);
        // Copies the posted values onto the loaded settings object, which the saves below then
        // read field by field.
        carHavenSettings = model.ToSettings(carHavenSettings);

        // Each save passes false for cache clearing, so the cache is cleared once below rather
        // than once per field.
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.PrimaryThemeColor, model.PrimaryThemeColor_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.SecondaryThemeColor, model.SecondaryThemeColor_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.HideDesignedByWelviNorAtFooter, model.HideDesignedByWelviNorAtFooter_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.HeaderLogoPictureId, model.HeaderLogoPictureId_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.ShowSupportedCardsAtFooter, model.ShowSupportedCardsAtFooter_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.FooterSupportedCardsPictureId, model.FooterSupportedCardsPictureId_OverrideForStore, storeScope, false);
        await _settingService.SaveSettingOverridablePerStoreAsync(carHavenSettings, x => x.CustomCss, model.CustomCss_OverrideForStore, storeScope, false);

        // This must run before the CSS rebuild, or LoadSettingAsync inside it could return the old
        // cached colours and write stale files.
        await _settingService.ClearCacheAsync();

        await UpdateCssFilesAsync(storeScope);
        // Cached top-menu models are built from the earlier settings and are evicted so that they
        // are rebuilt with the new values.
        await _staticCacheManager.RemoveByPrefixAsync(ModelCacheKey.TopMenuModelPattern);

        _notificationService.SuccessNotification(await _localizationService.GetResourceAsync("Admin.Configuration.Updated"));

        // Redirecting to the GET action reloads the saved values and keeps a browser refresh from
        // posting the form again.
        return RedirectToAction("Configure");
    }

    #endregion
}
