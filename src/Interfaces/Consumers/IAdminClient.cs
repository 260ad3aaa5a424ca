/*
 * Admin calls on companies: list queries driven by GetAllRecordInput, a single company view looked
 * up by string id, status changes, certificate upload, attachment checks, assignment and deletion.
 * Every member returns a task of HttpResponseWrapper<object>, so this contract fixes no payload
 * type.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IAdminClient
    {
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllCompanies(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllCompaniesByUser(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllCompaniesForCertificate(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetAllAttachmentsByCompany(GetAllRecordInput input);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetCompanyForView(string id);

        /// <summary>
        /// Sends a message with the new status, unlike ConfirmCompanyByAdmin, which takes the same
        /// status and company id pair and nothing else.
        /// </summary>
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> UpdateActiveStatus(int activeStatus, int companyId, string message);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> ConfirmCompanyByAdmin(int activeStatus, int companyId);

        /// <summary>
        /// The certificate arrives as a ready-made MultipartFormDataContent, so the caller builds
        /// the form parts.
        /// </summary>
        System.Threading.Tasks.Task<HttpResponseWrapper<object>> UploadCertificateByAdmin(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> VerifyAttachment(string Id);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> AssignApplication(int Id);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> DeleteCompany(int Id);

        System.Threading.Tasks.Task<HttpResponseWrapper<object>> GetPreRequisiteForCompanies();
    }
}
