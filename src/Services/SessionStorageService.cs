/*
 * The browser's sessionStorage through JS interop; values are kept as JSON.
 */
using Microsoft.JSInterop;
using System.Text.Json;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;

namespace Taltelor.EnterpriseBlazor.Services
{
    /// <summary>
    /// Every method is an awaited round trip to the browser through the injected IJSRuntime, and
    /// nothing is cached on the .NET side.
    /// </summary>
    public class SessionStorageService : ISessionStorageService
    {
        private readonly IJSRuntime _jsRuntime;

        public SessionStorageService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// The item goes through JsonSerializer with default options before setItem, so the string
        /// abc is stored with its quotes and GetItemAsync&lt;string&gt; reads it back as abc.
        /// </summary>
        public async Task SetItemAsync<T>(string key, T item) =>
            await _jsRuntime.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(item));

        public async Task<T> GetItemAsync<T>(string key)
        {
            var json = await _jsRuntime.InvokeAsync<string>("sessionStorage.getItem", key);
            // getItem gives null for an absent key, so a missing or empty value returns
            // default(T), such as null for a class or 0 for int.
            return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json);
        }

        public async Task RemoveItemAsync(string key) =>
            await _jsRuntime.InvokeVoidAsync("sessionStorage.removeItem", key);

        public async Task ClearAsync() =>
            await _jsRuntime.InvokeVoidAsync("sessionStorage.clear");
    }
}
