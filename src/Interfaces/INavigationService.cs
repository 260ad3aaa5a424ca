/*
 * Opens an address, in a new browser tab when asked.
 */
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface INavigationService
    {
        Task NavigateToUrlAsync(string url, bool openInNewTab);
    }
}
