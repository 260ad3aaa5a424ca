/*
 * The user's notifications: a filtered list, the unread set, delete and mark-as-read by string id,
 * a bulk mark-all call driven by one flag, and an audit trail fetched by int id.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IAppNotificationClient
    {
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetUnReadNotifications();
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> Delete(string Id);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> MarkAsRead(string Id);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> MarkAllAsRead(bool isCheckAll);
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAuditTrail(int Id);

    }
}
