/*
 * Wraps shared lookups in IHttpService calls: the country list and a one-time-code exchange.
 * GetOtp returns an OtpDto, and VerifyOtp sends a key and a code back as query values and expects
 * a bool.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Countries;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class CommonClient : ICommonClient
    {
        private readonly IHttpService _httpService;

        public CommonClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetCountriesSelectList()
        {
            return await _httpService.Get<List<CountryDto>>("Common/GetCountriesSelecList");
        }

        public async Task<HttpResponseWrapper<object>> GetOtp()
        {
            return await _httpService.Get<OtpDto>("Common/GetOtp");
        }

        /// <summary>
        /// Both values are placed in the query as given, so key k1 and otp 1234 give
        /// Common/VerifyOtp?key=k1&amp;otp=1234.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> VerifyOtp(string key, string otp)
        {
            return await _httpService.Get<bool>($"Common/VerifyOtp?key={key}&otp={otp}");
        }
    }
}
