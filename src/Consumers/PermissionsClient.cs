/*
 * Sends permission queries to the back end through the HTTP service that the constructor receives
 * and keeps for every call.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Permissions.Queries.GetPermissions;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Consumers
{
 
    public class PermissionsClient : IPermissionsClient
    {
        private readonly IHttpService _httpService;

        public PermissionsClient(IHttpService httpService)
        {
            _httpService = httpService;

        }

        /// <summary>
        /// Posts the query as the request body to permissions/GetPermissions and names
        /// PermissionsResponse as the reply type, but callers receive the untyped wrapper.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> GetPermissions(GetPermissionsQuery request) => await _httpService.Post<GetPermissionsQuery, PermissionsResponse>($"permissions/GetPermissions", request);
    }
}
