/*
 * Reads home-page figures and posts contact messages through the Home endpoints of IHttpService.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.Home;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class HomeClient : IHomeClient
    {
        private readonly IHttpService _httpService;

        public HomeClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetHomeInsight()
        {
            // A GET with no parameters; the reply is read as HomeInsightDto.
            return await _httpService.Get<HomeInsightDto>("Home/GetHomeInsight");
        }
        public async Task<HttpResponseWrapper<object>> SendMessage(ContactUs request)
        {
            // Posts the ContactUs object as the body and reads the reply as a bool.
            return await _httpService.Post<ContactUs, bool>("Home/SendMessage", request);
        }
    }
}
