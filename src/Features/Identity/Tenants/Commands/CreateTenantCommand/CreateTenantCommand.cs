/*
 * Requests and replies of the CreateTenantCommand call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Tenants.Commands.CreateTenantCommand
{
    public class CreateTenantCommand
    {
    }
}
