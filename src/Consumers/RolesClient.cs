/*
 * Forwards role management calls to the API, one IHttpService call per method on a fixed route
 * under Roles/, and returns the service's HttpResponseWrapper<object> as is. The reads and
 * creation use POST with the query or command as the request, UpdateRole uses PUT, and DeleteRole
 * uses DELETE with the id in the query string. The injected service is the only state, so no order
 * of calls is required.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.CreateRole;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.UpdateRole;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoleForEdit;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoles;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class RolesClient : IRolesClient
    {
        private readonly IHttpService _httpService;

        public RolesClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetRole(GetRoleForEditQuery request)
        {
            // GetRole and GetRolePermissions send their query through POST rather than GET. They
            // name object as the reply type, so the reply is left untyped.
            return await _httpService.Post<GetRoleForEditQuery, object>("Roles/GetRole", request);
        }

        public async Task<HttpResponseWrapper<object>> GetRolePermissions(GetRolePermissionsForEditQuery request)
        {
            return await _httpService.Post<GetRolePermissionsForEditQuery, object>("Roles/GetRolePermissions", request);
        }

        public async Task<HttpResponseWrapper<object>> GetRoles(GetRolesQuery request)
        {
            return await _httpService.Post<GetRolesQuery, RolesResponse>("Roles/GetRoles", request);
        }

        public async Task<HttpResponseWrapper<object>> CreateRole(CreateRoleCommand request)
        {
            return await _httpService.Post<CreateRoleCommand, string>("Roles/CreateRole", request);
        }

        public async Task<HttpResponseWrapper<object>> UpdateRole(UpdateRoleCommand request)
        {
            return await _httpService.Put<UpdateRoleCommand, string>("Roles/UpdateRole", request);
        }

        public async Task<HttpResponseWrapper<object>> DeleteRole(string id)
        {
            // The id is placed, as given, in the query string of a DELETE call.
            return await _httpService.Delete<string>($"Roles/DeleteRole?id={id}");
        }
    }
}
