/*
 * Opens an address in this tab through the router, or in a new browser tab through window.open.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;

namespace Taltelor.EnterpriseBlazor.Services
{
    public class NavigationService : INavigationService
    {
        private readonly NavigationManager _navigationManager;
        private readonly IJSRuntime _jsRuntime;

        public NavigationService(NavigationManager navigationManager, IJSRuntime jsRuntime)
        {
            _navigationManager = navigationManager;
            _jsRuntime = jsRuntime;
        }

        public async Task NavigateToUrlAsync(string url, bool openInNewTab)
        {
            if (openInNewTab)
                await _jsRuntime.InvokeVoidAsync("open", url, "_blank");
            else
                _navigationManager.NavigateTo(url);
        }
    }
}
