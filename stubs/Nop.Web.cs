// Stand-in for nopCommerce's Nop.Web assembly (the host program): the admin mapping extensions that the plugin calls.
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using Nop.Web.Framework.Models;

namespace Nop.Web.Areas.Admin.Infrastructure.Mapper.Extensions
{
    public static class MappingExtensions
    {
        public static TModel ToSettingsModel<TModel>(this ISettings settings) where TModel : BaseNopModel, ISettingsModel =>
            EngineContext.Current.GetRequiredService<IMapper>().Map<TModel>(settings);

        public static TSettings ToSettings<TSettings>(this ISettingsModel model, TSettings settings) where TSettings : ISettings =>
            (TSettings)EngineContext.Current.GetRequiredService<IMapper>().Map(model, settings, model.GetType(), typeof(TSettings));
    }
}
