// Stand-in for nopCommerce's Nop.Services assembly (the host program): only what the plugin and the example call, in memory.
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Microsoft.Extensions.Logging;
using Nop.Core.Configuration;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Stores;

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new();
        Task SaveSettingAsync<T>(T settings) where T : ISettings;
        Task<bool> SettingExistsAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings;
        Task SaveSettingOverridablePerStoreAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings;
        Task ClearCacheAsync();
    }

    // A value per (setting, store); store 0 holds the value for all stores.
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<(string, int), object> _values = new();

        private static string Key<T>(string propertyName) => $"{typeof(T).Name}.{propertyName}".ToLowerInvariant();
        private static string Key<T, TPropType>(Expression<Func<T, TPropType>> keySelector) => Key<T>(((MemberExpression)keySelector.Body).Member.Name);

        public Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new()
        {
            var settings = new T();
            foreach (var property in typeof(T).GetProperties())
                if (_values.TryGetValue((Key<T>(property.Name), storeId), out var value) || _values.TryGetValue((Key<T>(property.Name), 0), out value))
                    property.SetValue(settings, value);
            return Task.FromResult(settings);
        }

        /// <summary>
        /// Has no store argument and always writes the all-stores value, unlike nopCommerce's,
        /// which takes a store id.
        /// </summary>
        public Task SaveSettingAsync<T>(T settings) where T : ISettings
        {
            foreach (var property in typeof(T).GetProperties())
                _values[(Key<T>(property.Name), 0)] = property.GetValue(settings);
            return Task.CompletedTask;
        }

        public Task<bool> SettingExistsAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings =>
            Task.FromResult(_values.ContainsKey((Key(keySelector), storeId)));

        public Task SaveSettingOverridablePerStoreAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings
        {
            if (overrideForStore || storeId == 0)
                _values[(Key(keySelector), storeId)] = keySelector.Compile()(settings);
            else
                _values.TryRemove((Key(keySelector), storeId), out _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing, where nopCommerce's clears the cached settings.
        /// </summary>
        public Task ClearCacheAsync() => Task.CompletedTask;
    }
}

namespace Nop.Services.Events
{
    public interface IConsumer<T>
    {
        Task HandleEventAsync(T eventMessage);
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        Task<string> GetResourceAsync(string resourceKey);
        Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources);
        Task DeleteLocaleResourcesAsync(IList<string> resourceNames);
    }

    // A key that is missing comes back as itself.
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// One set of resources with no languages, where nopCommerce keeps resources per language.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _resources = new(StringComparer.OrdinalIgnoreCase);

        public Task<string> GetResourceAsync(string resourceKey) => Task.FromResult(_resources.GetValueOrDefault(resourceKey, resourceKey));

        public Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources)
        {
            foreach (var (name, value) in resources)
                _resources[name] = value;
            return Task.CompletedTask;
        }

        public Task DeleteLocaleResourcesAsync(IList<string> resourceNames)
        {
            foreach (var name in resourceNames)
                _resources.TryRemove(name, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Logging
{
    public interface ILogger
    {
        Task ErrorAsync(string message, Exception exception = null);
    }

    public class Logger(ILogger<Logger> logger) : ILogger
    {
        /// <summary>
        /// Writes to the ASP.NET Core log at error level, where nopCommerce saves a log record; the
        /// tests read these entries back.
        /// </summary>
        public Task ErrorAsync(string message, Exception exception = null)
        {
            logger.LogError(exception, "{Message}", message);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Media
{
    public interface IPictureService
    {
        Task<Picture> InsertPictureAsync(byte[] pictureBinary, string mimeType, string seoFilename);
    }

    public class PictureService : IPictureService
    {
        private readonly ConcurrentDictionary<int, byte[]> _binaries = new();
        private int _lastId;

        /// <summary>
        /// Ignores the MIME type and SEO file name, which nopCommerce stores with the picture; ids
        /// count up from 1.
        /// </summary>
        public Task<Picture> InsertPictureAsync(byte[] pictureBinary, string mimeType, string seoFilename)
        {
            var picture = new Picture { Id = Interlocked.Increment(ref _lastId) };
            _binaries[picture.Id] = pictureBinary;
            return Task.FromResult(picture);
        }
    }
}

namespace Nop.Services.Messages
{
    public interface INotificationService
    {
        void SuccessNotification(string message);
    }

    public class NotificationService(ILogger<NotificationService> logger) : INotificationService
    {
        /// <summary>
        /// Writes an information log entry, where nopCommerce queues the message to show on the
        /// next admin page.
        /// </summary>
        public void SuccessNotification(string message) => logger.LogInformation("{Message}", message);
    }
}

namespace Nop.Services.Plugins
{
    public abstract class BasePlugin
    {
        public virtual string GetConfigurationPageUrl() => null;
        public virtual Task InstallAsync() => Task.CompletedTask;
        public virtual Task UninstallAsync() => Task.CompletedTask;
    }
}

namespace Nop.Services.Security
{
    public class PermissionConfig(string name, string systemName, string category, params string[] defaultCustomerRoles)
    {
        public string Name => name;
        public string SystemName => systemName;
        public string Category => category;
        public string[] DefaultCustomerRoles => defaultCustomerRoles;
    }

    public interface IPermissionConfigManager
    {
        IList<PermissionConfig> AllConfigs { get; }
    }

    public interface IPermissionService
    {
        Task<bool> AuthorizeAsync(string permissionSystemName);
        Task InsertPermissionAsync(PermissionConfig permissionConfig);
        Task DeletePermissionAsync(string permissionSystemName);
    }

    // The roles granted each permission; the current user is the administrator.
    public class PermissionService : IPermissionService
    {
        private readonly ConcurrentDictionary<string, string[]> _roles = new();

        public Task<bool> AuthorizeAsync(string permissionSystemName) =>
            Task.FromResult(_roles.TryGetValue(permissionSystemName, out var roles) && roles.Contains(NopCustomerDefaults.AdministratorsRoleName));

        public Task InsertPermissionAsync(PermissionConfig permissionConfig)
        {
            _roles[permissionConfig.SystemName] = permissionConfig.DefaultCustomerRoles;
            return Task.CompletedTask;
        }

        public Task DeletePermissionAsync(string permissionSystemName)
        {
            _roles.TryRemove(permissionSystemName, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Stores
{
    public interface IStoreService
    {
        Task<IList<Store>> GetAllStoresAsync();
    }

    public class StoreService(params Store[] stores) : IStoreService
    {
        public Task<IList<Store>> GetAllStoresAsync() => Task.FromResult<IList<Store>>(stores);
    }
}
