/*
 * HTTP contract used by the consumer clients. Each verb takes a route and, where needed, a request
 * body, and it names the expected reply type as TResponse. Every method returns the untyped
 * wrapper.
 */
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface IHttpService
    {
        Task<HttpResponseWrapper<object>> Get<TResponse>(string url);

        Task<HttpResponseWrapper<object>> Get<TRequest, TResponse>(string url, TRequest data);

        Task<HttpResponseWrapper<object>> Post<TRequest, TResponse>(string url, TRequest data);

        Task<HttpResponseWrapper<object>> Post<TResponse>(string url);

        Task<HttpResponseWrapper<object>> Put<TRequest, TResponse>(string url, TRequest data);

        Task<HttpResponseWrapper<object>> Delete<TResponse>(string url);

        Task<HttpResponseWrapper<object>> PostFormData<TRequest, TResponse>(string url, MultipartFormDataContent data);
    }
}
