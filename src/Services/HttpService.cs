/*
 * Sends the clients' requests through the app's HttpClient as JSON. A 2xx reply is read as the
 * call's TResponse and wrapped in a SuccessResult; any other reply is read as the API's
 * ExceptionResult, and a request that never reaches the API becomes one with its message.
 */
using Microsoft.AspNetCore.WebUtilities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Services
{
    /// <summary>
    /// Every public method builds its request inside a delegate and hands that delegate to Send.
    /// Send awaits the request, reads the body as text, chooses the result type by status code and
    /// returns HttpResponseWrapper&lt;object&gt;, whose Response the caller must cast. JsonOptions
    /// uses web defaults, which means camelCase names on the way out and case-insensitive matching
    /// on the way in, both for sending and for parsing.
    /// </summary>
    public class HttpService : IHttpService
    {
        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);
        private readonly HttpClient _httpClient;

        public HttpService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public Task<HttpResponseWrapper<object>> Get<TResponse>(string url) =>
            Send<TResponse>(() => _httpClient.GetAsync(url));

        /// <summary>
        /// Builds the query from TRequest's public properties by reflection. Each non-null value
        /// becomes a parameter under its C# property name, formatted in invariant culture, so a
        /// decimal 1.5 stays "1.5" under any UI culture. For example, a GetRolesQuery with
        /// SearchText null, PageNumber 2 and RowsPerPage 10 gives ?PageNumber=2&amp;RowsPerPage=10.
        /// </summary>
        public Task<HttpResponseWrapper<object>> Get<TRequest, TResponse>(string url, TRequest data)
        {
            var query = new Dictionary<string, string>();
            foreach (var property in typeof(TRequest).GetProperties())
            {
                var value = property.GetValue(data);
                if (value != null)
                    query[property.Name] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // QueryHelpers.AddQueryString URL-encodes names and values. It appends them after "?"
            // or "&", depending on whether url already has a query.
            return Send<TResponse>(() => _httpClient.GetAsync(QueryHelpers.AddQueryString(url, query)));
        }

        public Task<HttpResponseWrapper<object>> Post<TRequest, TResponse>(string url, TRequest data) =>
            Send<TResponse>(() => _httpClient.PostAsJsonAsync(url, data, JsonOptions));

        /// <summary>
        /// Sends a POST with no body, for calls whose URL carries everything.
        /// </summary>
        public Task<HttpResponseWrapper<object>> Post<TResponse>(string url) =>
            Send<TResponse>(() => _httpClient.PostAsync(url, null));

        public Task<HttpResponseWrapper<object>> Put<TRequest, TResponse>(string url, TRequest data) =>
            Send<TResponse>(() => _httpClient.PutAsJsonAsync(url, data, JsonOptions));

        public Task<HttpResponseWrapper<object>> Delete<TResponse>(string url) =>
            Send<TResponse>(() => _httpClient.DeleteAsync(url));

        /// <summary>
        /// The multipart body is sent exactly as the caller built it, and MultipartFormDataContent
        /// supplies its own boundary and content-type header.
        /// </summary>
        public Task<HttpResponseWrapper<object>> PostFormData<TRequest, TResponse>(string url, MultipartFormDataContent data) =>
            Send<TResponse>(() => _httpClient.PostAsync(url, data));

        private static async Task<HttpResponseWrapper<object>> Send<TResponse>(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                // The response is disposed once the body has been read. The body is read as a
                // string before the status is checked, so both branches parse the same text.
                using var response = await send();
                var body = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                {
                    // An empty 2xx body, such as a 204 reply, gives Result = default(TResponse),
                    // which is null for classes and 0 for int. A body that does not fit TResponse
                    // throws JsonException, which this method does not catch, so it reaches the
                    // caller.
                    var result = string.IsNullOrEmpty(body) ? default : JsonSerializer.Deserialize<TResponse>(body, JsonOptions);
                    return new HttpResponseWrapper<object> { Success = true, Response = new SuccessResult<TResponse> { Result = result } };
                }
                ExceptionResult error = null;
                // A body that is not JSON, such as an HTML error page, throws JsonException. That
                // exception is swallowed here, so the fallback below applies.
                try
                {
                    error = string.IsNullOrEmpty(body) ? null : JsonSerializer.Deserialize<ExceptionResult>(body, JsonOptions);
                }
                catch (JsonException)
                {
                }
                // With an empty or unreadable body, Message becomes the response's reason phrase.
                // For example, a 404 with an empty body ends as that reason phrase with Status
                // 404.
                error ??= new ExceptionResult { Message = response.ReasonPhrase };
                // Status always comes from the actual response and overrides any status written in
                // the body.
                error.Status = (int)response.StatusCode;
                return new HttpResponseWrapper<object> { Success = false, Response = error };
            }
            catch (HttpRequestException ex)
            {
                // No reply exists here, so Status stays 0, and that zero separates an unreached
                // API from an error reply. Other exceptions, such as a TaskCanceledException from
                // a timeout, are not caught and reach the caller.
                return new HttpResponseWrapper<object> { Success = false, Response = new ExceptionResult { Message = ex.Message } };
            }
        }
    }
}
