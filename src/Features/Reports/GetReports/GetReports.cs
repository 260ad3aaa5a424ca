/*
 * Requests and replies of the GetReports call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Reports.GetReports
{
    public class GetReportsQuery
    {
    }
}
