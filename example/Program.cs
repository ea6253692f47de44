// The start: a short program that does nopCommerce's part for the Car Haven plugin, on the stand-ins in stubs/.
using System.Net;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Stores;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Events;
using Nop.Services.Localization;
using Nop.Services.Media;
using Nop.Services.Messages;
using Nop.Services.Security;
using Nop.Services.Stores;
using Nop.Web.Framework.Menu;
using WelviNor.Plugin.Misc.Core.Infrastructure;
using WelviNor.Plugin.Theme.CarHaven;
using WelviNor.Plugin.Theme.CarHaven.Infrastructure;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
services.AddHttpContextAccessor();
services.AddSingleton<IStoreContext, StoreContext>();
services.AddSingleton<IWebHelper, WebHelper>();
services.AddSingleton<IStaticCacheManager, StaticCacheManager>();
// Mapped paths resolve under the output folder, which is where the tests look for the CSS files
// that a save writes.
services.AddSingleton<INopFileProvider>(new NopFileProvider(AppContext.BaseDirectory));
services.AddSingleton<ISettingService, SettingService>();
services.AddSingleton<ILocalizationService, LocalizationService>();
services.AddSingleton<Nop.Services.Logging.ILogger, Nop.Services.Logging.Logger>();
services.AddSingleton<IPictureService, PictureService>();
services.AddSingleton<INotificationService, NotificationService>();
services.AddSingleton<IPermissionService, PermissionService>();
// Two stores, ids 1 and 2; the tests expect a save at the all-stores scope to write one CSS file
// for each.
services.AddSingleton<IStoreService>(new StoreService(new Store { Id = 1 }, new Store { Id = 2 }));
services.AddSingleton<CarHavenPlugin>();
services.AddSingleton<IConsumer<AdminMenuEvent>, AdminMenuCreatedEventConsumer>();
new PluginNopStartup().ConfigureServices(services, builder.Configuration);
// The plugin's controllers live in the plugin assembly, so MVC finds them only through this
// application part.
services.AddControllersWithViews().AddApplicationPart(typeof(CarHavenPlugin).Assembly);
services.AddAutoMapper(configuration => configuration.AddProfile<WelviNor.Plugin.Theme.CarHaven.Areas.Admin.Infrastructure.MapperConfiguration>());

var app = builder.Build();
// This must be set before install or any request, since the resource display names, settings
// mapping and plugin install and uninstall helpers resolve their services through
// EngineContext.Current.
EngineContext.Current = app.Services;

var permissionService = app.Services.GetRequiredService<IPermissionService>();
var documentations = new PermissionConfig("WelviNor. Show documentations", "ShowWelviNorDocumentations", "WelviNor", NopCustomerDefaults.AdministratorsRoleName);
// Permissions go in before install, each granted to the roles its config names; PermissionService
// authorizes only a permission whose roles include Administrators, so a permission that is missing
// yields a 403 from the configuration page.
foreach (var permissionConfig in new CarHavenPermissionConfigManager().AllConfigs.Append(documentations))
    await permissionService.InsertPermissionAsync(permissionConfig);
var plugin = app.Services.GetRequiredService<CarHavenPlugin>();
await plugin.InstallAsync();

app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}");

// Every registered consumer rebuilds the menu on each request, so it shows the current resources
// and permissions, for example after an uninstall.
app.MapGet("/Admin", async (IEnumerable<IConsumer<AdminMenuEvent>> consumers) =>
{
    var adminMenuEvent = new AdminMenuEvent();
    foreach (var consumer in consumers)
        await consumer.HandleEventAsync(adminMenuEvent);

    // An item with no URL is plain text; a leading ~ is trimmed, so ~/Admin/X becomes /Admin/X,
    // and all text is HTML-encoded.
    static string Link(AdminMenuItem item) => item.Url == null ? WebUtility.HtmlEncode(item.Title) :
        $"<a href=\"{WebUtility.HtmlEncode(item.Url.TrimStart('~'))}\"{(item.OpenUrlInNewTab ? " target=\"_blank\"" : "")}>{WebUtility.HtmlEncode(item.Title)}</a>";
    // Recurses through child nodes and skips a hidden item with its whole subtree; a leaf still
    // gets an empty <ul></ul>.
    static string Menu(IEnumerable<AdminMenuItem> items) =>
        "<ul>" + string.Concat(items.Where(item => item.Visible).Select(item => $"<li>{Link(item)}{Menu(item.ChildNodes)}</li>")) + "</ul>";

    var configurationPageUrl = WebUtility.HtmlEncode(plugin.GetConfigurationPageUrl());
    return Results.Content($"<h1>Admin</h1>{Menu(adminMenuEvent.ThemeChildNodes)}<p>Car Haven: <a href=\"{configurationPageUrl}\">{configurationPageUrl}</a></p>" +
        "<form method=\"post\" action=\"/Admin/Uninstall\"><button type=\"submit\">Uninstall</button></form>", "text/html");
});

app.MapPost("/Admin/Uninstall", async () =>
{
    await plugin.UninstallAsync();
    return Results.Redirect("/Admin");
});

app.Run();

public partial class Program;
