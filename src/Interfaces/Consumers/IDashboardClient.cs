/*
 * Dashboard and report data: headlines, pre-requisites and customer insights take no input, while
 * the general insights, the reports view and both PDF exports are filtered by GetAllRecordInput.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IDashboardClient
    {
        Task<HttpResponseWrapper<object>> GetHeadlinesData();
        Task<HttpResponseWrapper<object>> GetDashBoardPreRequisite();
        Task<HttpResponseWrapper<object>> GetDashboardInsights(GetAllRecordInput input);
        Task<HttpResponseWrapper<object>> GetDashboardInsightsForCustomer();
        Task<HttpResponseWrapper<object>> GetReportsViewInsight(GetAllRecordInput input);
        Task<HttpResponseWrapper<object>> ImmediateExportCompaniesToPdf(GetAllRecordInput input);

        Task<HttpResponseWrapper<object>> GenerateApplicationStatsPDF(GetAllRecordInput input);
    }
}
