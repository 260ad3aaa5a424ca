/*
 * Data shared by the portal and its API: ReportingDashboard.
 */
using Taltelor.Application.Shared.Company;

namespace Taltelor.Application.Shared.ReportingDashboard
{
    public class ReportsViewDto
    {
        public List<CompanyDto> Companies { get; set; }
    }
}
