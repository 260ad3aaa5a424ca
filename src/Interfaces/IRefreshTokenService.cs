/*
 * Contract for obtaining a new token, returned as a string.
 */
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface IRefreshTokenService
    {
        Task<string> TryRefreshToken();
    }
}
