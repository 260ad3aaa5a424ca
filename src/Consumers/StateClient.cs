/*
 * Calls the back end's States endpoints to create or edit, delete, page through and load a single
 * state, each through one call on the injected HTTP service. Results come back in the untyped
 * wrapper, and the generic argument names the body type expected.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Radzen;
using System.Net.Http;
using System.Threading.Tasks;
using Taltelor.Application.Shared.State;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class StateClient : IStateClient
			{
        private readonly IHttpService _httpService;

        public StateClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditStateDto input)
        {
            return await _httpService.Post<CreateOrEditStateDto, string>("States/CreateOrEdit", input);
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            return await _httpService.Delete<string>($"States/Delete?id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            // The listing input is posted in the body, and the reply is read as a paged list of
            // state records.
            return await _httpService.Post<GetAllRecordInput, PagedList<StateDto>>("States/GetAll", input);
        }
        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            return await _httpService.Get<CreateOrEditStateDto>($"States/GetForEdit?Id={Id}");
        }
    }
}
