/*
 * Shared lookups: a country select list, and an OTP pair in which VerifyOtp takes a key together
 * with the code.
 */
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface ICommonClient
    {
        Task<HttpResponseWrapper<object>> GetCountriesSelectList();

        Task<HttpResponseWrapper<object>> GetOtp();

        Task<HttpResponseWrapper<object>> VerifyOtp(string key, string otp);
    }
}
