/*
 * Reads the stored tokens: local storage first (remember me), then session storage.
 */
using Blazored.LocalStorage;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Services
{
    /// <summary>
    /// Both public reads pass a TokenType key to Read. Read checks local storage first, and when
    /// the value there is missing or empty it returns whatever session storage holds, which may be
    /// null. A token present in both stores is therefore read from local storage.
    /// </summary>
    public class AccessTokenProvider : IAccessTokenProvider
    {
        private readonly ILocalStorageService _localStorageService;
        private readonly ISessionStorageService _sessionStorageService;

        public AccessTokenProvider(ILocalStorageService localStorageService, ISessionStorageService sessionStorageService)
        {
            _localStorageService = localStorageService;
            _sessionStorageService = sessionStorageService;
        }

        public Task<string> TryGetAccessToken() => Read(TokenType.AccessToken);

        public Task<string> TryGetRefreshToken() => Read(TokenType.RefreshToken);

        private async Task<string> Read(string key)
        {
            var token = await _localStorageService.GetItemAsync<string>(key);
            // An empty string in local storage counts as absent, so it does not hide a token kept
            // in session storage.
            return string.IsNullOrEmpty(token) ? await _sessionStorageService.GetItemAsync<string>(key) : token;
        }
    }
}
