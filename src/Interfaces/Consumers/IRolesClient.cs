/*
 * Roles: a single read, the role's permissions for editing, a list, create, update and delete,
 * each returning a task of HttpResponseWrapper<object>.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.CreateRole;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.UpdateRole;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoleForEdit;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoles;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IRolesClient
    {
        Task<HttpResponseWrapper<object>> GetRole(GetRoleForEditQuery request);
        /// <summary>
        /// GetRolePermissionsForEditQuery comes from the GetRoleForEdit namespace, so one feature
        /// folder serves both reads.
        /// </summary>
        Task<HttpResponseWrapper<object>> GetRolePermissions(GetRolePermissionsForEditQuery request);
        Task<HttpResponseWrapper<object>> GetRoles(GetRolesQuery request);
        Task<HttpResponseWrapper<object>> CreateRole(CreateRoleCommand request);
        Task<HttpResponseWrapper<object>> UpdateRole(UpdateRoleCommand request);
        /// <summary>
        /// Deletes by string id, unlike the int ids of the lookup clients.
        /// </summary>
        Task<HttpResponseWrapper<object>> DeleteRole(string id);
    }
}
