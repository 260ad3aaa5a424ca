/*
 * Forwards the account calls of the portal to the API. Each method hands its command or token to
 * one IHttpService call on a fixed route under Accounts/ and returns that call's wrapped reply
 * unchanged. The service injected through the constructor is the only state, so the methods share
 * nothing else and may be called in any order. Register, Login, ConfirmEmail and
 * ResendMobileConfirmation post their command as the request, while LogoutSession uses a GET with
 * the token in the query string.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ConfirmEmail;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Login;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Register;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ResendMobileConfirmation;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class AccountsClient : IAccountsClient
    {
        private readonly IHttpService _httpService;

        public AccountsClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> Register(RegisterCommand request)
        {
            return await _httpService.Post<RegisterCommand, string>("Accounts/Register", request);
        }

        public async Task<HttpResponseWrapper<object>> Login(LoginCommand request)
        {
            return await _httpService.Post<LoginCommand, AuthResponse>("Accounts/Login", request);
        }

        public async Task<HttpResponseWrapper<object>> LogoutSession(string accessToken)
        {
            // A null token becomes an empty string first, since Uri.EscapeDataString throws on
            // null. Escaping keeps reserved characters inside the value, so a+b/c is sent as
            // a%2Bb%2Fc.
            return await _httpService.Get<string>("Accounts/LogoutSession?accessToken=" + Uri.EscapeDataString(accessToken ?? string.Empty));
        }

        public async Task<HttpResponseWrapper<object>> ConfirmEmail(ConfirmEmailCommand request)
        {
            return await _httpService.Post<ConfirmEmailCommand, string>("Accounts/ConfirmEmail", request);
        }

        public async Task<HttpResponseWrapper<object>> ResendMobileConfirmation(ResendMobileConfirmationCommand request)
        {
            return await _httpService.Post<ResendMobileConfirmationCommand, ResendMobileConfirmationResponse>("Accounts/ResendMobileConfirmation", request);
        }
    }
}
