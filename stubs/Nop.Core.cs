// Stand-in for nopCommerce's Nop.Core assembly (the host program): only what the plugin and the example call, in memory.
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Nop.Core
{
    public static class MimeTypes
    {
        public const string ImagePng = "image/png";
    }

    public interface IStoreContext
    {
        Task<int> GetActiveStoreScopeConfigurationAsync();
    }

    public class StoreContext(IConfiguration configuration) : IStoreContext
    {
        /// <summary>
        /// Reads the scope from the StoreScope setting, 0 when it is absent, whereas nopCommerce
        /// returns the store scope that the current administrator picked.
        /// </summary>
        public Task<int> GetActiveStoreScopeConfigurationAsync() => Task.FromResult(configuration.GetValue<int>("StoreScope"));
    }

    public interface IWebHelper
    {
        string GetStoreLocation();
    }

    public class WebHelper(IHttpContextAccessor httpContextAccessor) : IWebHelper
    {
        public string GetStoreLocation()
        {
            var request = httpContextAccessor.HttpContext.Request;
            return $"{request.Scheme}://{request.Host}{request.PathBase}/";
        }
    }
}

namespace Nop.Core.Caching
{
    public class CacheKey(string key, params string[] prefixes)
    {
        public string Key => key;
        public string[] Prefixes => prefixes;
    }

    public interface IStaticCacheManager
    {
        Task RemoveByPrefixAsync(string prefix, params object[] prefixParameters);
    }

    // Nothing here caches, so there is nothing to remove.
    public class StaticCacheManager : IStaticCacheManager
    {
        public Task RemoveByPrefixAsync(string prefix, params object[] prefixParameters) => Task.CompletedTask;
    }
}

namespace Nop.Core.Configuration
{
    public interface ISettings;
}

namespace Nop.Core.Domain.Customers
{
    public static class NopCustomerDefaults
    {
        public static string AdministratorsRoleName => "Administrators";
    }
}

namespace Nop.Core.Domain.Media
{
    public class Picture
    {
        public int Id { get; set; }
    }
}

namespace Nop.Core.Domain.Stores
{
    public class Store
    {
        public int Id { get; set; }
    }
}

namespace Nop.Core.Infrastructure
{
    public static class EngineContext
    {
        public static IServiceProvider Current { get; set; }
    }

    public interface INopStartup
    {
        void ConfigureServices(IServiceCollection services, IConfiguration configuration);
        void Configure(IApplicationBuilder application);
        int Order { get; }
    }

    public interface INopFileProvider
    {
        string MapPath(string path);
        string Combine(params string[] paths);
        bool FileExists(string filePath);
        void CreateFile(string path);
        Task WriteAllTextAsync(string path, string contents, Encoding encoding);
        Task<byte[]> ReadAllBytesAsync(string filePath);
    }

    public class NopFileProvider(string root) : INopFileProvider
    {
        public string MapPath(string path) => Path.Combine(root, path.TrimStart('~', '/'));
        public string Combine(params string[] paths) => Path.Combine(paths);
        public bool FileExists(string filePath) => File.Exists(filePath);

        /// <summary>
        /// Empties a file that already exists, unlike nopCommerce's provider, which leaves such a
        /// file as it is.
        /// </summary>
        public void CreateFile(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Create(path).Dispose();
        }

        public Task WriteAllTextAsync(string path, string contents, Encoding encoding) => File.WriteAllTextAsync(path, contents, encoding);
        public Task<byte[]> ReadAllBytesAsync(string filePath) => File.ReadAllBytesAsync(filePath);
    }
}

namespace Nop.Core.Infrastructure.Mapper
{
    public interface IOrderedMapperProfile
    {
        int Order { get; }
    }
}
