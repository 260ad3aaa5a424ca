/*
 * Requests and replies of the UpdateUser call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Users.Commands.UpdateUser
{
    public class UpdateUserCommand
    {
    }
}
