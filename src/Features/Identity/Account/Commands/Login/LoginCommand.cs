/*
 * Signs a user in with e-mail and password; the API answers with an AuthResponse.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Login
{
    public class LoginCommand
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }
}
