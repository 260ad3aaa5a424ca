/*
 * Calls the Countries endpoints with command and query objects from the country feature, all
 * through IHttpService. Reads and creation go by Post, so even a single-country lookup sends its
 * query object in the body. UpdateCountry alone uses Put and expects a string.
 */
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
    public class CountryClient : ICountryClient
    {
        private readonly IHttpService _httpService;

        public CountryClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetCountry(GetCountryForEditQuery request)
        {
            // Sends the whole GetCountryForEditQuery as the body rather than an id in the query,
            // and expects a CountryForEdit.
            return await _httpService.Post<GetCountryForEditQuery, CountryForEdit>($"Countries/GetCountry", request);
        }

        public async Task<HttpResponseWrapper<object>> CreateCountry(CreateCountryCommand request)
        {
            // The create command is posted to Countries/CreateCountries, and the reply is read as
            // CreateCountryResponse.
            return await _httpService.Post<CreateCountryCommand, CreateCountryResponse>($"Countries/CreateCountries", request);
        }

        public async Task<HttpResponseWrapper<object>> GetCountries(GetCountriesQuery request)
        {
            // Posts the list query object and reads the reply as CountriesResponse rather than as
            // a plain list.
            return await _httpService.Post<GetCountriesQuery, CountriesResponse>($"Countries/GetCountries", request);
        }

        public async Task<HttpResponseWrapper<object>> UpdateCountry(UpdateCountryCommand request)
        {
            return await _httpService.Put<UpdateCountryCommand, string>($"Countries/UpdateCountry" , request);
        }
    }
}
