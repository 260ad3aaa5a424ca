/*
 * Creates, edits, lists, loads and deletes designations through the Designation endpoints of
 * IHttpService. A single CreateOrEdit call covers both new and existing records. GetForEdit
 * returns the same CreateOrEditDesignationDto that CreateOrEdit sends, so one object can be
 * loaded, changed and posted back.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Designation;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class DesignationClient : IDesignationClient
    {
        private readonly IHttpService _httpService;

        public DesignationClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditDesignationDto input)
        {
            // The reply to a save is read as a string.
            return await _httpService.Post<CreateOrEditDesignationDto, string>($"Designation/CreateOrEdit", input);
        }

        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            // Listing is paged: the filter is posted and a PagedList<DesignationDto> is expected.
            return await _httpService.Post<GetAllRecordInput, PagedList<DesignationDto>>($"Designation/GetAll", input);
        }

        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            return await _httpService.Get<CreateOrEditDesignationDto>($"Designation/GetForEdit?Id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            // For Id 3 the path is Designation/Delete?id=3, with the lowercase key id, while
            // GetForEdit uses Id.
            return await _httpService.Delete<string>($"Designation/Delete?id={Id}");
        }
    }
}
