/*
 * Runs the example program in a test server and drives the Car Haven configuration page, the admin
 * menu and uninstall over HTTP. The tests check the returned HTML, redirects, the per-store CSS
 * files under the output folder and, in one case, logged errors. Host sets the store scope and
 * fake logging, Client keeps redirects visible, and SaveAsync posts form fields.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using Xunit;

namespace WelviNor.Plugin.Theme.CarHaven.Tests;

// Each test hosts example/ afresh, so each starts from a fresh install; they share the output folder's CSS files.
public class CarHavenTests
{
    private const string ConfigureUrl = "/Admin/CarHaven/Configure";
    private static readonly string CssFolder = Path.Combine(AppContext.BaseDirectory, "Themes", "CarHaven", "Content", "css");

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one and clears CSS left by
    /// earlier tests, which the file-existence check in the store-scope test relies on.
    /// </summary>
    public CarHavenTests()
    {
        if (Directory.Exists(CssFolder))
            Directory.Delete(CssFolder, true);
    }

    private static WebApplicationFactory<Program> Host(int storeScope = 0) =>
        new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("StoreScope", storeScope.ToString())
            .ConfigureServices(services => services.AddFakeLogging()));

    /// <summary>
    /// Redirects are not followed, so a save's 302 and its Location header can be checked.
    /// </summary>
    private static HttpClient Client(WebApplicationFactory<Program> host) =>
        host.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>
    /// Fields alternate name and value; Chunk(2) pairs them, so ("A", "1", "B", "2") posts
    /// A=1&amp;B=2, and an odd count throws on the last, one-element chunk.
    /// </summary>
    private static Task<HttpResponseMessage> SaveAsync(HttpClient client, params string[] fields) =>
        client.PostAsync(ConfigureUrl, new FormUrlEncodedContent(fields.Chunk(2).Select(field => KeyValuePair.Create(field[0], field[1]))));

    private static string CssPath(int storeId) => Path.Combine(CssFolder, $"styles.default-{storeId}.css");

    [Fact]
    public async Task Install_ConfigurationPageShowsDefaultsUnderResourceLabels()
    {
        using var host = Host();
        var page = await Client(host).GetStringAsync(ConfigureUrl);

        Assert.Contains("value=\"#f05e25\"", page);
        Assert.Contains("value=\"#df4b11\"", page);
        Assert.Contains("body {", page);
        Assert.Matches("id=\"HeaderLogoPictureId\"[^>]* value=\"[1-9]", page);
        Assert.Matches("id=\"FooterSupportedCardsPictureId\"[^>]* value=\"[1-9]", page);
        Assert.Matches("checked=\"checked\"[^>]* id=\"ShowSupportedCardsAtFooter\"", page);
        // Labels show resource text, not keys, so the resources were added and the display names
        // resolve through them.
        Assert.Contains(">Primary theme color</label>", page);
        Assert.Contains(">Footer. Show supported cards</label>", page);
    }

    [Fact]
    public async Task AdminMenu_HoldsConfigurationAndDocumentationAndThePluginLink()
    {
        using var host = Host();
        var page = await Client(host).GetStringAsync("/Admin");

        Assert.Contains("<li>Car Haven<ul>", page);
        Assert.Contains("<a href=\"/Admin/CarHaven/Configure\">Configuration</a>", page);
        Assert.Matches("<a href=\"https://docs.example/[^\"]*\" target=\"_blank\">", page);
        // The plugin link is absolute, with the test server's host.
        Assert.Contains("<a href=\"http://localhost/Admin/CarHaven/Configure\">", page);
    }

    [Fact]
    public async Task Save_AtAllStoresScope_WritesEveryStoresCssAndRedirects()
    {
        using var host = Host();
        var client = Client(host);

        var response = await SaveAsync(client, "PrimaryThemeColor", "#123456", "SecondaryThemeColor", "#654321", "CustomCss", ".saved { }");

        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal(ConfigureUrl, response.Headers.Location?.OriginalString);
        foreach (var css in new[] { 1, 2 }.Select(storeId => File.ReadAllText(CssPath(storeId))))
        {
            Assert.Contains(".saved { }", css);
            Assert.Contains("--theme-color: #123456;", css);
            Assert.Contains("--active-color: #654321;", css);
        }
        var page = await client.GetStringAsync(ConfigureUrl);
        Assert.Contains("value=\"#123456\"", page);
        Assert.Contains("value=\"#654321\"", page);
        Assert.Contains(".saved { }</textarea>", page);
    }

    [Fact]
    public async Task Uninstall_RemovesMenuResourcesAndAccess()
    {
        using var host = Host();
        var client = Client(host);

        // After uninstall both GET and POST answer 403, and the menu title falls back to its
        // resource key, which LocalizationService returns for a missing resource.
        Assert.Equal(HttpStatusCode.Redirect, (await client.PostAsync("/Admin/Uninstall", null)).StatusCode);

        Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync(ConfigureUrl)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await SaveAsync(client, "PrimaryThemeColor", "#000000")).StatusCode);
        var page = await client.GetStringAsync("/Admin");
        Assert.DoesNotContain(">Configuration</a>", page);
        Assert.Contains("<li>Admin.WelviNor.Theme.CarHaven.Menu.CarHaven<ul>", page);
    }

    [Fact]
    public async Task Save_AtStoreScope_OverrideReachesThatStoreOnlyAndUncheckedFallsBack()
    {
        using var host = Host(storeScope: 2);
        var client = Client(host);
        Assert.Contains("id=\"PrimaryThemeColor_OverrideForStore\"", await client.GetStringAsync(ConfigureUrl));

        // A checkbox posts "true"; only store 2's CSS is written, so store 1's file stays absent.
        await SaveAsync(client, "PrimaryThemeColor", "#222222", "PrimaryThemeColor_OverrideForStore", "true");
        Assert.Contains("--theme-color: #222222;", File.ReadAllText(CssPath(2)));
        Assert.False(File.Exists(CssPath(1)));

        // Without the override flag store 2's value is removed, so its CSS falls back to the
        // all-stores default from install.
        await SaveAsync(client, "PrimaryThemeColor", "#222222");
        Assert.Contains("--theme-color: #f05e25;", File.ReadAllText(CssPath(2)));
    }

    [Fact]
    public async Task Save_CssFileThatCannotBeWritten_IsLoggedAndStillRedirects()
    {
        using var host = Host();
        var client = Client(host);
        // A directory at store 1's CSS path makes that file impossible to write; the save must log
        // an error naming it, still redirect and still write store 2's file.
        Directory.CreateDirectory(CssPath(1));

        var response = await SaveAsync(client, "PrimaryThemeColor", "#333333");

        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Contains(host.Services.GetFakeLogCollector().GetSnapshot(),
            record => record.Level == LogLevel.Error && record.Message.Contains("styles.default-1.css"));
        Assert.Contains("--theme-color: #333333;", File.ReadAllText(CssPath(2)));
        Directory.Delete(CssFolder, true);
    }
}
