/*
 * Holds the manage permission name checked by the admin menu.
 */
using Nop.Core.Domain.Customers;
using Nop.Services.Security;

public class CarHavenPermissionProvider 
{
    public const string MANAGE_CAR_HAVEN = "ManageWelviNorCarHaven";
}
