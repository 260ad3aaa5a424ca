/*
 * Requests and replies of the CreateRole call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.CreateRole
{
    public class CreateRoleCommand
    {
    }
}
