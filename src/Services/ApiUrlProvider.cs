/*
 * Reads the backend's addresses from the app's settings (wwwroot/appsettings.json).
 */
using Microsoft.Extensions.Configuration;
using Taltelor.EnterpriseBlazor.Interfaces.Providers;

namespace Taltelor.EnterpriseBlazor.Services
{
    /// <summary>
    /// Each property reads configuration on every access, so a key missing from the settings yields
    /// null. Through IApiUrlProvider only BaseHubUrl is visible, because BaseApiUrl exists on this
    /// class alone.
    /// </summary>
    public class ApiUrlProvider : IApiUrlProvider
    {
        private readonly IConfiguration _configuration;

        public ApiUrlProvider(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public string BaseApiUrl => _configuration["BaseApiUrl"];

        public string BaseHubUrl => _configuration["BaseHubUrl"];
    }
}
