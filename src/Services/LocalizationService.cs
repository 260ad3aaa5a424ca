/*
 * Looks texts up in the app's resources; an unknown key comes back as itself.
 */
using Taltelor.EnterpriseBlazor.Interfaces.Services;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Services
{
    public class LocalizationService : ILocalizationService
    {
        public string GetString(string key) => Resource.ResourceManager.GetString(key, Resource.Culture) ?? key;
    }
}
