/*
 * Keeps the browser's sign-in state in step across token storage, the authentication state
 * provider and the shared HttpClient's Authorization header. Login first tears down any existing
 * session, then stores the new tokens, tells the provider about the user and sets the bearer
 * header. ReAuthenticate replaces tokens through CleanUp, which clears storage and the header
 * without ending the server session or notifying the provider. Logout and RedirectToLogout run the
 * same full teardown, only for a signed-in user.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Providers;
using System.Security.Claims;

namespace Taltelor.EnterpriseBlazor.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly HttpClient _httpClient;
        private readonly AuthenticationStateProvider _authStateProvider;
        private readonly ILocalStorageService _localStorageService;
        private readonly ISessionStorageService _sessionStorageService;
        private readonly IAccountsClient _accountsclient;
        private readonly IAccessTokenProvider _tokenProvider;

        public AuthenticationService(
            HttpClient httpClient,
            AuthenticationStateProvider authStateProvider,
            ILocalStorageService localStorageService,
            ISessionStorageService sessionStorageService,
            IAccountsClient accountsclient,
            IAccessTokenProvider tokenProvider)
        {
            _httpClient = httpClient;
            _authStateProvider = authStateProvider;
            _localStorageService = localStorageService;
            _sessionStorageService = sessionStorageService;
            _accountsclient = accountsclient;
            _tokenProvider = tokenProvider;
        }
        /// <summary>
        /// Every method that notifies the provider casts it to AuthStateProvider, so registering
        /// any other provider type makes them throw InvalidCastException.
        /// </summary>
        public async Task Login(AuthResponse authResponse, bool rememberMe = false)
        {
            // Logout ends any previous session and clears both stores, so a stale token cannot
            // survive in the store not written below; with no signed-in user it does nothing.
            await Logout();
            // True writes to local storage, which outlives the browser session; false uses session
            // storage, which lasts only for the tab's session.
            if (rememberMe)
            {
                await _localStorageService.SetItemAsync(TokenType.AccessToken, authResponse.AccessToken);
                await _localStorageService.SetItemAsync(TokenType.RefreshToken, authResponse.RefreshToken);
            }
            else
            {
                await _sessionStorageService.SetItemAsync(TokenType.AccessToken, authResponse.AccessToken);
                await _sessionStorageService.SetItemAsync(TokenType.RefreshToken, authResponse.RefreshToken);
            }
            ((AuthStateProvider)_authStateProvider).NotifyUserAuthentication(authResponse.AccessToken);
            // From here on every request through this shared HttpClient carries the new access
            // token.
            _httpClient.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("bearer", authResponse.AccessToken);
        }

        public async Task ReAuthenticate(AuthResponse authResponse)
        {
            // Stored tokens and the header are cleared, but the server session is not ended and
            // the provider gets no logout notice before the new token.
            await CleanUp();
            // Tokens always go to local storage here, whichever store Login used.
            await _localStorageService.SetItemAsync(TokenType.AccessToken, authResponse.AccessToken);
            await _localStorageService.SetItemAsync(TokenType.RefreshToken, authResponse.RefreshToken);
            ((AuthStateProvider)_authStateProvider).NotifyUserAuthentication(authResponse.AccessToken);
            _httpClient.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("bearer", authResponse.AccessToken);
        }

        public async Task Logout()
        {
            var authState = await _authStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            // An anonymous user returns straight away, leaving storage and the header untouched.
            if (user.Identity is not null && user.Identity.IsAuthenticated)
            {
                // The token is fetched before the stores are cleared because LogoutSession needs
                // it; if that call throws, nothing below runs and the tokens remain.
                await _accountsclient.LogoutSession(await _tokenProvider.TryGetAccessToken());
                await _localStorageService.RemoveItemAsync(TokenType.AccessToken);
                await _localStorageService.RemoveItemAsync(TokenType.RefreshToken);
                await _sessionStorageService.RemoveItemAsync(TokenType.AccessToken);
                await _sessionStorageService.RemoveItemAsync(TokenType.RefreshToken);
                ((AuthStateProvider)_authStateProvider).NotifyUserLogout();
                _httpClient.DefaultRequestHeaders.Authorization = null;
            }
        }

        public async Task RedirectToLogout()
        {
            var authState = await _authStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            // The same check as Logout's: teardown runs only for an authenticated user.
            if (user.Identity is not null && user.Identity.IsAuthenticated)
            {
                await _accountsclient.LogoutSession(await _tokenProvider.TryGetAccessToken());
                await _localStorageService.RemoveItemAsync(TokenType.AccessToken);
                await _localStorageService.RemoveItemAsync(TokenType.RefreshToken);
                await _sessionStorageService.RemoveItemAsync(TokenType.AccessToken);
                await _sessionStorageService.RemoveItemAsync(TokenType.RefreshToken);
                ((AuthStateProvider)_authStateProvider).NotifyUserLogout();
                _httpClient.DefaultRequestHeaders.Authorization = null;
            }
        }

        /// <summary>
        /// Local removal only, with no server call and no provider notification.
        /// </summary>
        private async Task CleanUp()
        {
            await _localStorageService.RemoveItemAsync(TokenType.AccessToken);
            await _localStorageService.RemoveItemAsync(TokenType.RefreshToken);
            await _sessionStorageService.RemoveItemAsync(TokenType.AccessToken);
            await _sessionStorageService.RemoveItemAsync(TokenType.RefreshToken);
            _httpClient.DefaultRequestHeaders.Authorization = null;
        }
    }
}
