/*
 * Two calls: certificate verification by certificate number and company search by a free search
 * term, both passed as strings.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IFpiClient
    {

        Task<HttpResponseWrapper<object>> VerifyCertificate(string CertificateNo);

        Task<HttpResponseWrapper<object>> CompanySearch(string SearchTerm);
    }
}
