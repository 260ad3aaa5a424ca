/*
 * Announcement upkeep: a list filtered by GetAllRecordInput, a list for Rto that takes no input,
 * and create-or-edit, load-for-edit and delete by int id, each returning a task of
 * HttpResponseWrapper<object>.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IAnnouncementClient
    {
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllAnnouncementsForRto();
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditAnnouncementDto input);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetForEdit(int Id);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> Delete(int Id);
    }
}
