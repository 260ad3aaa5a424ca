/*
 * Fetches dashboard and report figures from the Dashboard endpoints and requests PDF exports from
 * the server. The admin insight, report and export calls post a GetAllRecordInput filter. The
 * customer insight and prerequisite calls are plain GETs with no input. Both PDF calls expect an
 * ExportApplicantsResponse, the type imported from the applicant export feature.
 */
using Blazored.LocalStorage;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Dashboard;
using Taltelor.Application.Shared.ReportingDashboard;
using Taltelor.EnterpriseBlazor.Features.Dashboard.Queries.GetHeadlines;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ExportApplicants;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class DashboardClient : IDashboardClient
    {
        private readonly IHttpService _httpService;
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;

        public DashboardClient(IHttpService httpService, HttpClient httpClient, ILocalStorageService localStorage)
        {
            _httpService = httpService;
            _httpClient = httpClient;
            _localStorage = localStorage;
        }

        public async Task<HttpResponseWrapper<object>> GetHeadlinesData()
        {
            // Uses the Post overload that takes only a reply type, so the request carries no input
            // object, and the reply is read as HeadlinesResponse.
            return await _httpService.Post<HeadlinesResponse>("Dashboard/GetHeadlinesData");
        }

        public async Task<HttpResponseWrapper<object>> GetDashBoardPreRequisite()
        {
            // Reuses CreatePreRequisiteResponse, the same type CompanyClient's GetPreRequisites
            // expects.
            return await _httpService.Get<CreatePreRequisiteResponse>("Dashboard/GetDashBoardPreRequisite");
        }

        public async Task<HttpResponseWrapper<object>> GetDashboardInsights(GetAllRecordInput input)
        {
            // The same GetAllRecordInput shape drives this call, GetReportsViewInsight and both
            // export calls. Only the endpoint and the reply type change between them.
            return await _httpService.Post<GetAllRecordInput, AdminDashboardDto>($"Dashboard/GetDashboardInsights", input);
        }

        public async Task<HttpResponseWrapper<object>> GetReportsViewInsight(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, ReportsViewDto>($"Dashboard/GetReportsViewInsight", input);
        }

        public async Task<HttpResponseWrapper<object>> ImmediateExportCompaniesToPdf(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, ExportApplicantsResponse>($"Dashboard/ImmediateExportCompaniesToPdf", input);
        }

        public async Task<HttpResponseWrapper<object>> GetDashboardInsightsForCustomer()
        {
            // Takes no filter and uses GET, unlike the admin insight call, and expects a
            // CustomerDashboardDto.
            return await _httpService.Get<CustomerDashboardDto>($"Dashboard/GetDashboardInsightsForCustomer");
        }

        public async Task<HttpResponseWrapper<object>> GenerateApplicationStatsPDF(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, ExportApplicantsResponse>($"Dashboard/GenerateApplicationStatsPDF", input);
        }
    }
}
