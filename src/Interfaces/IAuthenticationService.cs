/*
 * Login takes an auth response and a remember-me flag, and ReAuthenticate takes a new response.
 * Two separate calls end the session.
 */
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface IAuthenticationService
    {
        Task Login(AuthResponse authResponse, bool rememberMe);

        Task ReAuthenticate(AuthResponse authResponse);

        Task Logout();

        Task RedirectToLogout();
    }
}
