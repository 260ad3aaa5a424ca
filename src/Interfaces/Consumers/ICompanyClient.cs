/*
 * The company's own profile, read and written in sections: general details, shareholders, team
 * members and job history, each with a pre-requisite lookup, an add call and a delete by int id.
 * Job history, documents and form status go up as MultipartFormDataContent, while the other writes
 * take typed DTOs. Review, dashboard card, attachment and state lookups follow, and every member
 * returns a task of HttpResponseWrapper<object>.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.Team;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry;
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface ICompanyClient
    {
        /// <summary>
        /// These Get calls take no company id, so the contract never names which company is read.
        /// </summary>
        Task<HttpResponseWrapper<object>> GetGeneralDetail();
        Task<HttpResponseWrapper<object>> GetShareholdersDetail();

        Task<HttpResponseWrapper<object>> GetTeamsDetail();

        Task<HttpResponseWrapper<object>> GetJobHistoryDetail();

        Task<HttpResponseWrapper<object>> AddGeneralDetail(CreateCompanyDto input);

        Task<HttpResponseWrapper<object>> AddShareHolderDetail(CreateOrEditShareHolderDto input);

        Task<HttpResponseWrapper<object>> DeleteShareHolder(int id);

        Task<HttpResponseWrapper<object>> AddEmployeeDetail(CreateOrEditTeamDto input);

        Task<HttpResponseWrapper<object>> DeleteEmployee(int id);

        Task<HttpResponseWrapper<object>> AddJobHistoryDetailFormData(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> DeleteJobHistory(int id);

        Task<HttpResponseWrapper<object>> GetPreRequisites();

        Task<HttpResponseWrapper<object>> GetPreRequisitesForTeam();

        Task<HttpResponseWrapper<object>> GetPreRequisitesForJobHistory();

        Task<HttpResponseWrapper<object>> GetCompanyForReview();

        Task<HttpResponseWrapper<object>> GetCompanyDetailForDbCard();

        Task<HttpResponseWrapper<object>> ConfirmReview();

        Task<HttpResponseWrapper<object>> UploadDocument(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> AddJobDetailForNewCompany(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> GetCompanyAttachments();

        Task<HttpResponseWrapper<object>> GetStatesByCountry(int countryId);

        /// <summary>
        /// Documents are deleted by string id, while shareholders, employees and job history use
        /// int ids.
        /// </summary>
        Task<HttpResponseWrapper<object>> DeleteDocument(string Id);
        Task<HttpResponseWrapper<object>> UpdateCompanyInformation();
        Task<HttpResponseWrapper<object>> ReapplyCompany(int Id);
        Task<HttpResponseWrapper<object>> AddJobDetailForNewCompanyCacCertificate(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> UpdateCompanyFormStatus(MultipartFormDataContent request);

        /// <summary>
        /// Verifies by a document number string rather than by the int ids the other calls use.
        /// </summary>
        Task<HttpResponseWrapper<object>> VerifyCPN(string DocumentNo);

    }
}
