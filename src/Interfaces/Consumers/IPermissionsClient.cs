/*
 * A single read of permissions through a GetPermissionsQuery, returning a task of
 * HttpResponseWrapper<object>.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Permissions.Queries.GetPermissions;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IPermissionsClient
    {
        Task<HttpResponseWrapper<object>> GetPermissions(GetPermissionsQuery request);
    }
}
