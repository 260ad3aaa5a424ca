/*
 * Wraps the admin API endpoints for company review: listing companies and their attachments,
 * viewing one company, changing its active or confirmed status, assigning it, uploading a
 * certificate, verifying an attachment and deleting a company. Every method hands a relative route
 * to the injected IHttpService and returns its HttpResponseWrapper<object>. The second type
 * argument names the type expected in the response body.
 */
using System.Net.Http;
using Taltelor.Application.Shared.Attachments;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class AdminClient : IAdminClient
    {
        private readonly IHttpService _httpService;
        public AdminClient(IHttpService httpService)
        {
            _httpService = httpService;
        }
        public async Task<HttpResponseWrapper<object>> GetAllCompanies(GetAllRecordInput input)
        {
            // Posts paging or filter input in the body and expects a plain list of CompanyDto,
            // while the attachment call below expects a PagedList.
            return await _httpService.Post<GetAllRecordInput, List<CompanyDto>>("Admin/GetAllCompanies", input);
        }

            
        public async Task<HttpResponseWrapper<object>> GetAllCompaniesByUser(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, List<CompanyDto>>("Admin/GetAllCompaniesByUser", input);
        }

        public async Task<HttpResponseWrapper<object>> GetAllCompaniesForCertificate(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, List<CompanyDto>>("Admin/GetAllCompaniesForCertificate", input);
        }

        public async Task<HttpResponseWrapper<object>> GetAllAttachmentsByCompany(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<AttachmentDto>>("Admin/GetAllAttachmentsByCompany", input);
        }


        public async Task<HttpResponseWrapper<object>> GetCompanyForView(string id)
        {
            // The id is appended without escaping, so it must already be URL-safe text.
            return await _httpService.Get<CompanyViewDto>("Admin/GetCompanyForView?id=" + id);
        }

        public async Task<HttpResponseWrapper<object>> GetPreRequisiteForCompanies()
        {
            return await _httpService.Get<CreatePreRequisiteResponse>("Admin/GetPreRequisiteForCompanies");
        }

        public async Task<HttpResponseWrapper<object>> UpdateActiveStatus(int activeStatus, int companyId, string message)
        {
            // A null message is sent as an empty value; otherwise it is escaped, so "ok & done"
            // becomes "ok%20%26%20done" and the ampersand cannot start a new parameter.
            return await _httpService.Get<string>($"Admin/UpdateActiveStatus?activeStatus={activeStatus}&companyId={companyId}&message={Uri.EscapeDataString(message ?? string.Empty)}");
        }

        public async Task<HttpResponseWrapper<object>> ConfirmCompanyByAdmin(int activeStatus, int companyId)
        {
            // Like the other status, assign and delete calls here, this state change goes out as a
            // GET with its arguments in the query string.
            return await _httpService.Get<string>($"Admin/ConfirmCompanyByAdmin?activeStatus={activeStatus}&companyId={companyId}");
        }

        public async Task<HttpResponseWrapper<object>> AssignApplication(int companyId)
        {
            return await _httpService.Get<string>($"Admin/AssignApplication?companyId={companyId}");
        }

        public async Task<HttpResponseWrapper<object>> UploadCertificateByAdmin(MultipartFormDataContent request)
        {
            // The caller builds the multipart body, including the file content; this method only
            // posts it and expects a string reply.
            return await _httpService.PostFormData<MultipartFormDataContent, string>("Admin/UploadCertificateByAdmin", request);
        }

        public async Task<HttpResponseWrapper<object>> VerifyAttachment(string Id)
        {
            return await _httpService.Get<string>("Admin/VerifyAttachment?Id=" + Id);
        }

        public async Task<HttpResponseWrapper<object>> DeleteCompany(int Id)
        {
            return await _httpService.Get<string>($"Admin/DeleteCompany?Id={Id}");
        }
    }
}
