/*
 * A single call that creates a tenant from a CreateTenantCommand and returns a task of
 * HttpResponseWrapper<object>.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Tenants.Commands.CreateTenantCommand;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface ITenantsClient
    {
        Task<HttpResponseWrapper<object>> CreateTenant(CreateTenantCommand request);
    }
}
