/*
 * Registers the shared WelviNor services under this plugin's system name when the platform starts;
 * Configure leaves the request pipeline untouched.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Infrastructure;
using WelviNor.Plugin.Misc.Core.Infrastructure;

namespace WelviNor.Plugin.Theme.CarHaven.Infrastructure
{
    public class PluginNopStartup : INopStartup
    {
        public void ConfigureServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddWelviNorServices(CarHavenDefaults.SystemName, false, false);
        }

        public void Configure(IApplicationBuilder application) { }

        /// <summary>
        /// Startup order value relative to the platform's other startups.
        /// </summary>
        public int Order => 10;
    }
}
