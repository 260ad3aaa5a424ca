/*
 * Requests and replies of the ResetAuthenticator call.
 */
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ResetAuthenticator
{
    public class ResetAuthenticatorResponse
    {
        public AuthResponse AuthResponse { get; set; }

        public string StatusMessage { get; set; }
    }
}
