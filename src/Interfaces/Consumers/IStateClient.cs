/*
 * State records: a list filtered by GetAllRecordInput, create-or-edit from a CreateOrEditStateDto,
 * and load-for-edit and delete by int id.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.State;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IStateClient
    {
        Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);

        Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditStateDto input);

        Task<HttpResponseWrapper<object>> GetForEdit(int Id);

        Task<HttpResponseWrapper<object>> Delete(int Id);
    }
}
