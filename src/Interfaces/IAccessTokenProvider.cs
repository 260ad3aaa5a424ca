/*
 * Contract for reading the access token and the refresh token as strings.
 */
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface IAccessTokenProvider
    {
        Task<string> TryGetAccessToken();

        Task<string> TryGetRefreshToken();
    }
}
