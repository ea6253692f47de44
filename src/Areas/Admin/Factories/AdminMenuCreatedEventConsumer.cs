/*
 * Adds this theme's entry to the admin menu each time the admin menu event is handled.
 * HandleEventAsync builds a parent item with a localized title. It attaches a configuration child
 * only when the current user passes the manage permission check, and a documentation child only
 * when they pass the documentation check. It then appends the parent to the event's
 * ThemeChildNodes unconditionally, so a user who passes neither check still gets a parent with no
 * children.
 */
using Nop.Services.Localization;
using Nop.Services.Security;
using Nop.Services.Events;
using Nop.Web.Framework.Menu;
using WelviNor.Plugin.Misc.Core.Infrastructure;
using System.Threading.Tasks;

namespace WelviNor.Plugin.Theme.CarHaven
{
    public class AdminMenuCreatedEventConsumer : IConsumer<AdminMenuEvent>
    {
        #region Fields

        private readonly ILocalizationService _localizationService;
        private readonly IPermissionService _permissionService;

        #endregion

        #region Ctor

        public AdminMenuCreatedEventConsumer(
            ILocalizationService localizationService,
            IPermissionService permissionService)
        {
            _localizationService = localizationService;
            _permissionService = permissionService;
        }

        #endregion

        #region Methods

        public async Task HandleEventAsync(AdminMenuEvent createdEvent)
        {
            var menuItem = new WelviNorAdminMenuItem()
            {
                Title = await _localizationService.GetResourceAsync("Admin.WelviNor.Theme.CarHaven.Menu.CarHaven"),
                Visible = true,
                IconClass = "far fa-dot-circle",
            };

            // Uses the same permission name that CarHavenPermissionConfigManager registers, and
            // the child's URL is the same path that GetConfigurationPageUrl returns.
            if (await _permissionService.AuthorizeAsync(CarHavenPermissionProvider.MANAGE_CAR_HAVEN))
            {
                var configMenuItem = new AdminMenuItem()
                {
                    Title = await _localizationService.GetResourceAsync("Admin.WelviNor.Theme.CarHaven.Menu.Configuration"),
                    Url = "~/Admin/CarHaven/Configure",
                    Visible = true,
                    IconClass = "far fa-circle",
                    SystemName = "CarHaven.Configuration",
                };

                menuItem.ChildNodes.Add(configMenuItem);
            }

            // This permission is named by a literal string rather than by a constant from
            // CarHavenPermissionProvider.
            if (await _permissionService.AuthorizeAsync("ShowWelviNorDocumentations"))
            {
                // External documentation link, opened in a new tab so the admin page stays open.
                var carHavenThemeDocumentation = new AdminMenuItem()
                {
                    Title = await _localizationService.GetResourceAsync("Admin.WelviNor.Common.Menu.Documentation"),
                    Url = "https://docs.example/carhaven-theme-documentation?utm_source=admin-panel&utm_medium=products&utm_campaign=carhaven-theme",
                    Visible = true,
                    IconClass = "far fa-circle",
                    OpenUrlInNewTab = true
                };

                menuItem.ChildNodes.Add(carHavenThemeDocumentation);
            }

            createdEvent.ThemeChildNodes.Add(menuItem);
        }


        #endregion
    }
}
