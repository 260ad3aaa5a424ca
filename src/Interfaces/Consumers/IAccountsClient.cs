/*
 * Account calls: registration, sign-in, the end of a signed-in session, e-mail confirmation and a new mobile
 * confirmation code.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ConfirmEmail;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Login;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Register;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ResendMobileConfirmation;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    /// <summary>
    /// Each call returns HttpResponseWrapper&lt;object&gt;, so a caller first checks Success. It
    /// then casts Response either to the SuccessResult of the reply it expects or to
    /// ExceptionResult, whose field errors EditContextServerSideValidator can put on a form.
    /// </summary>
    public interface IAccountsClient
    {
        Task<HttpResponseWrapper<object>> Register(RegisterCommand request);

        Task<HttpResponseWrapper<object>> Login(LoginCommand request);

        /// <summary>
        /// Unlike the other calls, LogoutSession takes the raw access token as a string instead of
        /// a command object.
        /// </summary>
        Task<HttpResponseWrapper<object>> LogoutSession(string accessToken);

        Task<HttpResponseWrapper<object>> ConfirmEmail(ConfirmEmailCommand request);

        Task<HttpResponseWrapper<object>> ResendMobileConfirmation(ResendMobileConfirmationCommand request);
    }
}
