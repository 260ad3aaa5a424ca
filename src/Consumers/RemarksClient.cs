/*
 * Wraps the back end's Remark endpoints for create-or-edit, listing, loading one record and
 * deleting. Each method makes a single call on the injected HTTP service with a fixed route. Every
 * method returns the untyped response wrapper, so callers read the payload as the type named in
 * the generic argument.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Radzen;
using System.Net.Http;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Remark;
using System.Collections.Generic;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class RemarksClient : IRemarksClient
    {
        private readonly IHttpService _httpService;

        public RemarksClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateorEditRemarkDto input)
        {
            return await _httpService.Post<CreateorEditRemarkDto, string>("Remark/CreateOrEdit", input);
        }

        /// <summary>
        /// Listing uses POST so the paging and filter input travels in the body. The reply is typed
        /// as a plain list of remarks, not a paged list.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, List<RemarkDto>>("Remark/GetAll", input);
        }
        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            return await _httpService.Get<CreateorEditRemarkDto>($"Remark/GetForEdit?Id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            return await _httpService.Delete<string>($"Remark/Delete?id={Id}");
        }
    }
}
