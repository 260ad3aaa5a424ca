/*
 * Report reads only: one report fetched for edit by its query object and a list by
 * GetReportsQuery, both returning HttpResponseWrapper<object> tasks.
 */
using Taltelor.EnterpriseBlazor.Features.Reports.GetReportForEdit;
using Taltelor.EnterpriseBlazor.Features.Reports.GetReports;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IReportsClient
    {
        Task<HttpResponseWrapper<object>> GetReport(GetReportForEditQuery request);
        Task<HttpResponseWrapper<object>> GetReports(GetReportsQuery request);
    }
}
