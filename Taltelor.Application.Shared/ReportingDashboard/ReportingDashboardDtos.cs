/*
 * Data shared by the portal and its API: ReportingDashboard.
 */
namespace Taltelor.Application.Shared.ReportingDashboard
{
    public class ReportsViewDto
    {
    }
}
