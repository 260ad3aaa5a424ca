/*
 * Calls the notification endpoints for paged listing, the unread list, deleting, marking one or
 * all as read, and an audit trail by id. All calls go through IHttpService and return its
 * HttpResponseWrapper<object>, with the expected body type given as the last type argument.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.AppNotification;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class AppNotificationClient : IAppNotificationClient
    {
        private readonly IHttpService _httpService;
        public AppNotificationClient(IHttpService httpService)
        {
            _httpService = httpService;
        }
        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<AppNotificationDto>>("AppNotification/GetAll", input);
        }

        public async Task<HttpResponseWrapper<object>> GetUnReadNotifications()
        {
            return await _httpService.Get<List<AppNotificationDto>>("AppNotification/GetUnReadNotifications");
        }

        public async Task<HttpResponseWrapper<object>> Delete(string Id)
        {
            // Sent as an HTTP DELETE; the string id is concatenated without escaping.
            return await _httpService.Delete<string>("AppNotification/Delete?id=" + Id);
        }

        public async Task<HttpResponseWrapper<object>> MarkAsRead(string Id)
        {
            // Marking as read is a GET request carrying the id in the query string.
            return await _httpService.Get<string>("AppNotification/MarkAsRead?id=" + Id);
        }

        public async Task<HttpResponseWrapper<object>> MarkAllAsRead(bool isCheckAll)
        {
            // A bool interpolates as "True" or "False", so the query reads isCheckAll=True or
            // isCheckAll=False.
            return await _httpService.Get<string>($"AppNotification/MarkAllAsRead?isCheckAll={isCheckAll}");
        }


        public async Task<HttpResponseWrapper<object>> GetAuditTrail(int Id)
        {
            // Takes an int id, unlike the string ids used above, and expects a list of
            // AppNotificationDto.
            return await _httpService.Get<List<AppNotificationDto>>($"AppNotification/GetAuditTrail?Id={Id}");
        }
    }
}
