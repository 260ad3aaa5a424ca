/*
 * Manages field values and reads field sets through the FieldValue endpoints. As with
 * designations, one CreateOrEdit call saves both new and changed values, and GetForEdit returns
 * the DTO type that call posts. GetAll posts a GetAllRecordInput but expects a plain
 * List<FieldValueDto> rather than a paged list. GetServices reads the same item type from its own
 * endpoint, with no filter.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.FieldSet;
using Taltelor.Application.Shared.FieldValue;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class FieldValueClient : IFieldValueClient
    {
        private readonly IHttpService _httpService;

        public FieldValueClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CreateOrEdit(CreateOrEditFieldValueDto input)
        {
            return await _httpService.Post<CreateOrEditFieldValueDto, string>($"FieldValue/CreateOrEdit", input);
        }

        public async Task<HttpResponseWrapper<object>> Delete(int Id)
        {
            // Id 9 gives the path FieldValue/Delete?id=9.
            return await _httpService.Delete<string>($"FieldValue/Delete?id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> GetAll(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, List<FieldValueDto>>($"FieldValue/GetAll", input);
        }

        /// <summary>
        /// Field sets come from this client's FieldValue endpoint as a List&lt;FieldSetDto&gt;,
        /// with no filter.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> GetAllFieldSet()
        {
            return await _httpService.Get<List<FieldSetDto>>($"FieldValue/GetAllFieldSet");
        }

        public async Task<HttpResponseWrapper<object>> GetForEdit(int Id)
        {
            // The query key here is Id, while Delete uses id.
            return await _httpService.Get<CreateOrEditFieldValueDto>($"FieldValue/GetForEdit?Id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> GetServices()
         {
            return await _httpService.Get<List<FieldValueDto>>($"FieldValue/GetServices");
        }
    }
}
