/*
 * Calls the certificate endpoints through one IHttpService and returns each reply as an
 * HttpResponseWrapper<object>. The generic arguments given to Get, Post and Delete name the
 * request and reply types for each call. Both listing calls post a GetAllRecordInput filter and
 * expect a PagedList<CertificateDto>. RemoveCertificate and VerifyCertificate put their single key
 * in the query string instead of a body.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.UserSetting;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class CertificateClient : ICertificateClient
    {
        /// <summary>
        /// Sole dependency; the class keeps no other state between calls.
        /// </summary>
        private readonly IHttpService _httpService;

        public CertificateClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetAllCertificatesByCompany(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<CertificateDto>>($"Certificate/GetAllCertificatesByCompany", input);
        }

        public async Task<HttpResponseWrapper<object>> GetCertificates(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<CertificateDto>>($"Certificate/GetCertificates", input);
        }

        /// <summary>
        /// The id is formatted into the query, so RemoveCertificate(42) calls Delete with
        /// Certificate/RemoveCertificate?Id=42.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> RemoveCertificate(int Id)
        {
            return await _httpService.Delete<string>($"Certificate/RemoveCertificate?Id={Id}");
        }

        /// <summary>
        /// Takes no arguments and sends none; the reply is read as a string.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> ReIssueCertificate()
        {
            return await _httpService.Get<string>("Certificate/ReIssueCertificate");
        }

        /// <summary>
        /// Posts the full certificate DTO rather than an id and expects a ViewCertificateResponse
        /// back.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> ViewCertificateForPdf(CreateOrEditCertificateDto input)
        {
            return await _httpService.Post<CreateOrEditCertificateDto, ViewCertificateResponse>("Certificate/ViewCertificateForPdf", input);
        }

        public async Task<HttpResponseWrapper<object>> PreRequisiteForCertificate()
        {
            return await _httpService.Get<UserSettingsDto>("Certificate/PreRequisiteForCertificate");
        }

        /// <summary>
        /// documentId goes into the query under the lowercase key documentid exactly as passed; the
        /// reply is read as VerifyCertificateResponse.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> VerifyCertificate(string documentId)
        {
            return await _httpService.Get<VerifyCertificateResponse>($"Certificate/VerifyCertificate?documentid={documentId}");
        }
    }
}
