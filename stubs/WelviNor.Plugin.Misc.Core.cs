// Stand-in for WelviNor.Plugin.Misc.Core, the maker's shared plugin: a small replacement written from its callers in src/.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;
using Nop.Services.Security;
using Nop.Web.Framework.Menu;

namespace WelviNor.Plugin.Misc.Core.Controllers
{
    [Area("Admin")]
    public abstract class WelviNorAdminController : Controller
    {
        protected IActionResult AccessDeniedView() => StatusCode(StatusCodes.Status403Forbidden);
    }
}

namespace WelviNor.Plugin.Misc.Core.Filters
{
    public class EditAccessAttribute(bool ignore) : Attribute
    {
        public bool Ignore => ignore;
    }
}

namespace WelviNor.Plugin.Misc.Core.Infrastructure
{
    public class WelviNorAdminMenuItem : AdminMenuItem;

    public class AdminMenuEvent
    {
        public List<AdminMenuItem> ThemeChildNodes { get; } = [];
    }

    public static class ServiceCollectionExtensions
    {
        // Adds nothing that the stand-ins need.
        public static IServiceCollection AddWelviNorServices(this IServiceCollection services, string systemName, params bool[] flags) => services;
    }
}

namespace WelviNor.Plugin.Misc.Core.Services
{
    public interface IWelviNorPlugin
    {
        IDictionary<string, string> GetPluginResources();
    }

    public static class WelviNorPluginExtensions
    {
        public static Task InstallPluginAsync<T>(this T plugin) where T : IWelviNorPlugin =>
            EngineContext.Current.GetRequiredService<ILocalizationService>().AddOrUpdateLocaleResourceAsync(plugin.GetPluginResources());

        public static async Task UninstallPluginAsync<T>(this T plugin, IPermissionConfigManager permissionConfigManager) where T : IWelviNorPlugin
        {
            await EngineContext.Current.GetRequiredService<ILocalizationService>().DeleteLocaleResourcesAsync(plugin.GetPluginResources().Keys.ToList());
            var permissionService = EngineContext.Current.GetRequiredService<IPermissionService>();
            foreach (var permissionConfig in permissionConfigManager.AllConfigs)
                await permissionService.DeletePermissionAsync(permissionConfig.SystemName);
        }
    }
}
