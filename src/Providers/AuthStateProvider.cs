/*
 * Tells Blazor who the user is. The user comes from the stored access token, a JWT whose payload
 * properties become the user's claims (an array gives one claim per value); a missing or expired
 * token means an anonymous user. While a token is valid it is also set as the bearer header of the
 * shared HttpClient, so a reload keeps the API calls signed in.
 */
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;

namespace Taltelor.EnterpriseBlazor.Providers
{
    public class AuthStateProvider : AuthenticationStateProvider
    {
        private static readonly AuthenticationState Anonymous = new(new ClaimsPrincipal(new ClaimsIdentity()));
        private readonly IAccessTokenProvider _accessTokenProvider;
        private readonly HttpClient _httpClient;

        public AuthStateProvider(IAccessTokenProvider accessTokenProvider, HttpClient httpClient)
        {
            _accessTokenProvider = accessTokenProvider;
            _httpClient = httpClient;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var token = await _accessTokenProvider.TryGetAccessToken();
            var state = BuildState(token);
            if (state.User.Identity.IsAuthenticated)
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            return state;
        }

        public void NotifyUserAuthentication(string token)
        {
            NotifyAuthenticationStateChanged(Task.FromResult(BuildState(token)));
        }

        public void NotifyUserLogout()
        {
            NotifyAuthenticationStateChanged(Task.FromResult(Anonymous));
        }

        public static AuthenticationState BuildState(string token)
        {
            var claims = ParseClaims(token);
            var expiry = claims.FirstOrDefault(c => c.Type == "exp");
            if (claims.Count == 0 || expiry != null && DateTimeOffset.FromUnixTimeSeconds(long.Parse(expiry.Value)) <= DateTimeOffset.UtcNow)
                return Anonymous;
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, "jwt", ClaimTypes.Name, ClaimTypes.Role)));
        }

        private static List<Claim> ParseClaims(string token)
        {
            var claims = new List<Claim>();
            var parts = token?.Split('.');
            if (parts == null || parts.Length != 3)
                return claims;
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            using var document = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            foreach (var property in document.RootElement.EnumerateObject())
            {
                if (property.Value.ValueKind == JsonValueKind.Array)
                    claims.AddRange(property.Value.EnumerateArray().Select(v => new Claim(property.Name, v.ToString())));
                else
                    claims.Add(new Claim(property.Name, property.Value.ToString()));
            }
            return claims;
        }
    }
}
