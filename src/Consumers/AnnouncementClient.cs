/*
 * Calls the announcement endpoints to create or edit, delete, list with paging, fetch the list for
 * Rto and load one announcement for editing. Each call delegates to IHttpService and returns its
 * HttpResponseWrapper<object>.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class AnnouncementClient : IAnnouncementClient
    {
        private readonly IHttpService _httpService;
        public AnnouncementClient(IHttpService httpService)
        {
            _httpService = httpService;
        }
        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditAnnouncementDto input)
        {
            return await _httpService.Post<CreateOrEditAnnouncementDto, string>("Announcement/CreateOrEdit", input);
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            // Sent as an HTTP DELETE with the id in the query string.
            return await _httpService.Delete<string>($"Announcement/Delete?id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<AnnouncementDto>>("Announcement/GetAll", input);
        }

        public async Task<HttpResponseWrapper<object>> GetAllAnnouncementsForRto()
        {
            // Takes no input and expects an AnnoucementResponseDto rather than a paged list.
            return await _httpService.Get<AnnoucementResponseDto>("Announcement/GetAllAnnouncementsForRto");
        }

        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            // Loads the same CreateOrEditAnnouncementDto type that CreateOrEdit sends, so a loaded
            // record can go back to CreateOrEdit without conversion.
            return await _httpService.Get<CreateOrEditAnnouncementDto>($"Announcement/GetForEdit?Id={Id}");
        }
    }
}
