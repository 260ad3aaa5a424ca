/*
 * Maps each part of the company record to a Companies endpoint, all through one IHttpService. Get
 * methods read the saved general details, shareholders, team members and job history, plus the
 * lookup data each form needs. Add methods send either a DTO or a MultipartFormDataContent built
 * by the caller, and expect a CreateCompanyResponse or a string back. The delete methods and
 * ReapplyCompany pass an id in the query string. VerifyCPN is the only call whose path lies
 * outside Companies/, under CPNVerification.
 */
using Taltelor.Application.Shared;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.Team;
using Taltelor.EnterpriseBlazor.Features.Identity.Users.Queries.GetUserForEdit;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class CompanyClient : ICompanyClient
    {
        private readonly IHttpService _httpService;

        public CompanyClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetGeneralDetail()
        {
            // Expects a CreateCompanyDto, the same type AddGeneralDetail posts, so the reply has
            // the shape that a later save sends back.
            return await _httpService.Get<CreateCompanyDto>("Companies/GetGeneralDetail");
        }

        public async Task<HttpResponseWrapper<object>> GetShareholdersDetail()
        {
            // Reads a list of the CreateOrEditShareHolderDto type that AddShareHolderDetail posts
            // one item at a time.
            return await _httpService.Get<List<CreateOrEditShareHolderDto>>("Companies/GetShareholdersDetail");
        }

        public async Task<HttpResponseWrapper<object>> GetTeamsDetail()
        {
            // Reads a list of the CreateOrEditTeamDto type that AddEmployeeDetail posts.
            return await _httpService.Get<List<CreateOrEditTeamDto>>("Companies/GetTeamsDetail");
        }

        public async Task<HttpResponseWrapper<object>> GetJobHistoryDetail()
        {
            // Job history is read back as DTOs but written as multipart form data through
            // AddJobHistoryDetailFormData.
            return await _httpService.Get<List<CreateOrEditJobHistoryDto>>("Companies/GetJobHistoryDetail");
        }

        public async Task<HttpResponseWrapper<object>> AddGeneralDetail(CreateCompanyDto input)
        {
            return await _httpService.Post<CreateCompanyDto, CreateCompanyResponse>("Companies/AddGeneralDetail", input);
        }

        /// <summary>
        /// The general-detail, shareholder and employee saves all expect a CreateCompanyResponse,
        /// so callers can handle their replies the same way.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> AddShareHolderDetail(CreateOrEditShareHolderDto input)
        {
            return await _httpService.Post<CreateOrEditShareHolderDto, CreateCompanyResponse>("Companies/AddShareHolderDetail", input);
        }

        public async Task<HttpResponseWrapper<object>> DeleteShareHolder(int id)
        {
            // For id 7 the path is Companies/DeleteShareHolder?id=7. DeleteEmployee and
            // DeleteJobHistory build their paths the same way.
            return await _httpService.Delete<string>($"Companies/DeleteShareHolder?id={id}");
        }

        public async Task<HttpResponseWrapper<object>> AddEmployeeDetail(CreateOrEditTeamDto input)
        {
            return await _httpService.Post<CreateOrEditTeamDto, CreateCompanyResponse>("Companies/AddEmployeeDetail", input);
        }

        public async Task<HttpResponseWrapper<object>> DeleteEmployee(int id)
        {
            return await _httpService.Delete<string>($"Companies/DeleteEmployee?id={id}");
        }

        public async Task<HttpResponseWrapper<object>> AddJobHistoryDetailFormData(System.Net.Http.MultipartFormDataContent request)
        {
            // Sends multipart content that the caller has already built, so all files and fields
            // must be added to request before this call. The reply type is CreateCompanyResponse,
            // while the other form-data uploads in this class expect a string.
            return await _httpService.PostFormData<System.Net.Http.MultipartFormDataContent, CreateCompanyResponse>("Companies/AddJobHistoryDetailFormData", request);
        }

        public async Task<HttpResponseWrapper<object>> DeleteJobHistory(int id)
        {
            return await _httpService.Delete<string>($"Companies/DeleteJobHistory?id={id}");
        }

        public async Task<HttpResponseWrapper<object>> GetPreRequisites()
        {
            // Each prerequisite call has its own reply type: CreatePreRequisiteResponse for the
            // company form, AddTeamPreRequisiteResponse for the team form and
            // AddJobPreRequisiteResponse for the job-history form.
            return await _httpService.Get<CreatePreRequisiteResponse>("Companies/GetPreRequisites");
        }

        public async Task<HttpResponseWrapper<object>> GetPreRequisitesForTeam()
        {
            return await _httpService.Get<AddTeamPreRequisiteResponse>("Companies/GetPreRequisitesForTeam");
        }

        public async Task<HttpResponseWrapper<object>> GetPreRequisitesForJobHistory()
        {
            return await _httpService.Get<AddJobPreRequisiteResponse>("Companies/GetPreRequisitesForJobHistory");
        }

        public async Task<HttpResponseWrapper<object>> GetCompanyForReview()
        {
            // This method and GetCompanyDetailForDbCard both expect a CompanyViewDto and differ
            // only in the endpoint they call.
            return await _httpService.Get<CompanyViewDto>("Companies/GetCompanyForReview");
        }
        public async Task<HttpResponseWrapper<object>> GetCompanyDetailForDbCard()
        {
            return await _httpService.Get<CompanyViewDto>("Companies/GetCompanyDetailForDbCard");
        }

        public async Task<HttpResponseWrapper<object>> ConfirmReview()
        {
            // A GET with no parameters; the reply is read as CreateCompanyResponse.
            return await _httpService.Get<CreateCompanyResponse>("Companies/ConfirmReview");
        }

        public async Task<HttpResponseWrapper<object>> UploadDocument(System.Net.Http.MultipartFormDataContent request)
        {
            // UploadDocument, AddJobDetailForNewCompany, AddJobDetailForNewCompanyCacCertificate
            // and UpdateCompanyFormStatus all post caller-built multipart content and read a
            // string back.
            return await _httpService.PostFormData<System.Net.Http.MultipartFormDataContent, string>("Companies/UploadDocument", request);
        }

        public async Task<HttpResponseWrapper<object>> AddJobDetailForNewCompany(System.Net.Http.MultipartFormDataContent request)
        {
            return await _httpService.PostFormData<System.Net.Http.MultipartFormDataContent, string>("Companies/AddJobDetailForNewCompany", request);
        }

        public async Task<HttpResponseWrapper<object>> GetCompanyAttachments()
        {
            // Returns the attachments as a list of AssignedUserAttachmentItem entries.
            return await _httpService.Get<List<AssignedUserAttachmentItem>>("Companies/GetCompanyAttachments");
        }

        public async Task<HttpResponseWrapper<object>> GetStatesByCountry(int countryId)
        {
            // Uses the fully qualified StateDto type. countryId 5 gives
            // Companies/GetStatesByCountry?countryId=5.
            return await _httpService.Get<List<Taltelor.Application.Shared.State.StateDto>>($"Companies/GetStatesByCountry?countryId={countryId}");
        }

        public async Task<HttpResponseWrapper<object>> DeleteDocument(string Id)
        {
            // The string Id is written into the query as passed, and the request goes through Get
            // rather than Delete.
            return await _httpService.Get<string>($"Companies/DeleteDocument?Id={Id}");
        }

        public async Task<HttpResponseWrapper<object>> UpdateCompanyInformation()
        {
            return await _httpService.Get<string>($"Companies/UpdateCompanyInformation");
        }

        public async Task<HttpResponseWrapper<object>> ReapplyCompany(int id)
        {
            // Sends the id as a query value on a Get call; id 12 gives
            // Companies/ReapplyCompany?id=12.
            return await _httpService.Get<string>($"Companies/ReapplyCompany?id={id}");
        }

        public async Task<HttpResponseWrapper<object>> AddJobDetailForNewCompanyCacCertificate(System.Net.Http.MultipartFormDataContent request)
        {
            return await _httpService.PostFormData<System.Net.Http.MultipartFormDataContent, string>("Companies/AddJobDetailForNewCompanyCacCertificate", request);
        }

        public async Task<HttpResponseWrapper<object>> UpdateCompanyFormStatus(System.Net.Http.MultipartFormDataContent request)
        {
            return await _httpService.PostFormData<System.Net.Http.MultipartFormDataContent, string>("Companies/UpdateCompanyFormStatus", request);
        }

        public async Task<HttpResponseWrapper<object>> VerifyCPN(string regno)
        {
            // The path is built by concatenation, so a null regno adds nothing and gives
            // CPNVerification/verify?regno= with an empty value. The reply is read as CPNResponse.
            return await _httpService.Get<CPNResponse>("CPNVerification/verify?regno="+regno);
        }

    }
}
