/*
 * Data shared by the portal and its API: Dashboard.
 */
namespace Taltelor.Application.Shared.Dashboard
{
    public class AdminDashboardDto
    {
    }

    public class CustomerDashboardDto
    {
    }
}
