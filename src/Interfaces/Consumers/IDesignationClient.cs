/*
 * Designation records: a list filtered by GetAllRecordInput, create-or-edit from one DTO, and
 * load-for-edit and delete by int id.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Designation;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IDesignationClient
    {
        Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);

        /// <summary>
        /// One DTO serves both create and edit.
        /// </summary>
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditDesignationDto input);

        Task<HttpResponseWrapper<object>> GetForEdit(int Id);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> Delete(int Id);
    }
}
