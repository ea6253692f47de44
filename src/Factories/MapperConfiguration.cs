/*
 * Maps the stored settings to the admin configuration model and back, skipping the store scope
 * toward the model because the settings carry none.
 */
using AutoMapper;
using Nop.Core.Infrastructure.Mapper;

namespace WelviNor.Plugin.Theme.CarHaven.Areas.Admin.Infrastructure
{
    public class MapperConfiguration : Profile, IOrderedMapperProfile
    {
        #region Ctor

        public MapperConfiguration()
        {
            CreateMap<CarHavenSettings, Models.ConfigurationModel>()
                .ForMember(model => model.ActiveStoreScopeConfiguration, options => options.Ignore());

            CreateMap<Models.ConfigurationModel, CarHavenSettings>();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Sets where this profile runs among the ordered mapper profiles.
        /// </summary>
        public int Order => 1;

        #endregion
    }
}
