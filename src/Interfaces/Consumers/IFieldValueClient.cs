/*
 * Lookup field values: the same list, create-or-edit, load-for-edit and int-id delete set as the
 * other lookup clients, plus field sets and services fetched with no input.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.FieldValue;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IFieldValueClient
    {
        Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);

        Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditFieldValueDto input);

        Task<HttpResponseWrapper<object>> GetForEdit(int Id);

        Task<HttpResponseWrapper<object>> Delete(int Id);

        Task<HttpResponseWrapper<object>> GetAllFieldSet();
        Task<HttpResponseWrapper<object>> GetServices();
    }
}
