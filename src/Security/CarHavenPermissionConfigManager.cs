/*
 * Declares the theme's one permission, named in CarHavenPermissionProvider, under the WelviNor
 * category and assigned to the administrators role.
 */
using Nop.Core.Domain.Customers;
using Nop.Services.Security;
using System.Collections.Generic;

namespace WelviNor.Plugin.Theme.CarHaven
{
    public class CarHavenPermissionConfigManager : IPermissionConfigManager
    {
        public IList<PermissionConfig> AllConfigs => new List<PermissionConfig>()
        {
            new PermissionConfig("Car Haven Theme. Manage WelviNor Car Haven theme", CarHavenPermissionProvider.MANAGE_CAR_HAVEN, "WelviNor", NopCustomerDefaults.AdministratorsRoleName)
        };
    }
}
