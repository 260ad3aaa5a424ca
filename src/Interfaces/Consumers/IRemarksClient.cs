/*
 * Remarks: a list filtered by GetAllRecordInput, create-or-edit from a CreateorEditRemarkDto, and
 * load-for-edit and delete by int id.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Remark;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IRemarksClient
    {
        Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> CreateOrEdit(CreateorEditRemarkDto input);

        Task<HttpResponseWrapper<object>> GetForEdit(int Id);

        Task<HttpResponseWrapper<object>> Delete(int Id);
    }
}
