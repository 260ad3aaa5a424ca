/*
 * Works the same way as the state client, but for technical skills. Each method makes one call
 * under the TechnicalSkills route through the injected HTTP service and returns the untyped
 * response wrapper.
 */
using Taltelor.Application.Shared.TechnicalSkill;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Radzen;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class TechnicalSkillClient : ITechnicalSkillClient
			{
        private readonly IHttpService _httpService;

        public TechnicalSkillClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditTechnicalSkillDto input)
        {
            // Create and edit share one endpoint, and the reply body is read as a string.
            return await _httpService.Post<CreateOrEditTechnicalSkillDto, string>("TechnicalSkills/CreateOrEdit", input);
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            // The id goes into the query string as the lower-case id parameter, and the client
            // does no checking of its own.
            return await _httpService.Delete<string>($"TechnicalSkills/Delete?id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            // The paging input goes in a POST body, and the reply is read as a paged list of
            // technical skills.
            return await _httpService.Post<GetAllRecordInput, PagedList<TechnicalSkillDto>>("TechnicalSkills/GetAll", input);
        }
        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            return await _httpService.Get<CreateOrEditTechnicalSkillDto>($"TechnicalSkills/GetForEdit?Id={Id}");
        }
    }
}
