/*
 * Cache key for top menu models; callers fill its three placeholders, and the prefix pattern
 * matches every filled variant for bulk removal.
 */
using Nop.Core.Caching;

namespace WelviNor.Plugin.Theme.CarHaven.Infrastructure.Cache
{
    public class ModelCacheKey
    {
        #region Top menu

        public static CacheKey TopMenuModelKey => new("Welvinor.Theme.CarHaven.topmenu-{0}-{1}-{2}", TopMenuModelPattern);

        public static string TopMenuModelPattern => "Welvinor.Theme.CarHaven.topmenu";

        #endregion
    }
}
