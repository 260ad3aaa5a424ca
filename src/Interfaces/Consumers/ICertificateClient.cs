/*
 * Certificates: lists by company and overall, a PDF view built from a CreateOrEditCertificateDto,
 * removal by int id, re-issue and pre-requisite calls that take no input, and verification by a
 * string document id.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface ICertificateClient
    {
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllCertificatesByCompany(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetCertificates(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> ViewCertificateForPdf(CreateOrEditCertificateDto input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> RemoveCertificate(int Id);

        /// <summary>
        /// Takes no arguments, so the contract names no certificate to re-issue.
        /// </summary>
        Task<HttpResponseWrapper<object>> ReIssueCertificate();
        Task<HttpResponseWrapper<object>> PreRequisiteForCertificate();
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> VerifyCertificate(string DocumentId);
    }
}
