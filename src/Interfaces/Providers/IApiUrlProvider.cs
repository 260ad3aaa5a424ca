/*
 * Addresses of the backend that the app reads from its settings.
 */
namespace Taltelor.EnterpriseBlazor.Interfaces.Providers
{
    public interface IApiUrlProvider
    {
        string BaseHubUrl { get; }
    }
}
