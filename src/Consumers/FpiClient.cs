/*
 * Queries the Fpi endpoints to search companies by a term and to check a certificate number. Each
 * value is escaped before it goes into the query string.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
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
    public class FpiClient: IFpiClient
    {
        private readonly IHttpService _httpService;

        public FpiClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> CompanySearch(string SearchTerm)
        {
            // Uri.EscapeDataString turns characters such as spaces and & into percent codes, so
            // A&B Ltd is sent as A%26B%20Ltd. A null term is first replaced by an empty string
            // because EscapeDataString throws on null.
            return await _httpService.Get<List<CompanyDto>>($"Fpi/SearchCompany?SearchTerm=" + Uri.EscapeDataString(SearchTerm ?? string.Empty));
        }

        public async Task<HttpResponseWrapper<object>> VerifyCertificate (string CertificateNo)
        {
            // Uses the same escaping and null handling as CompanySearch. The match comes back as a
            // single CertificateDto, not a list.
            return await _httpService.Get<CertificateDto>($"Fpi/VerifyCertificate?CertificateNo=" + Uri.EscapeDataString(CertificateNo ?? string.Empty));
        }
    }
}
