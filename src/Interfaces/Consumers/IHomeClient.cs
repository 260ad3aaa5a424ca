/*
 * Home page calls: insight data that takes no input, and sending a ContactUs message.
 */
using Taltelor.Application.Shared.Home;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IHomeClient
    {
        Task<HttpResponseWrapper<object>> GetHomeInsight();

        Task<HttpResponseWrapper<object>> SendMessage(ContactUs request);
    }
}
