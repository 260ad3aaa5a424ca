/*
 * Country records: one read for editing, a list, a create and an update, each taking its query or
 * command type from the Countries feature folder and returning a task of
 * HttpResponseWrapper<object>.
 */
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface ICountryClient
    {
        Task<HttpResponseWrapper<object>> GetCountry(GetCountryForEditQuery request);
        Task<HttpResponseWrapper<object>> CreateCountry(CreateCountryCommand request);
        Task<HttpResponseWrapper<object>> GetCountries(GetCountriesQuery request);
        /// <summary>
        /// Takes an UpdateCountryCommand, a type that ICompanyClient also imports.
        /// </summary>
        Task<HttpResponseWrapper<object>> UpdateCountry(UpdateCountryCommand request);
    }
}
