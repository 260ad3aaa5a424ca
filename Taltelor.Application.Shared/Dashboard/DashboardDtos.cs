/*
 * Data shared by the portal and its API: Dashboard.
 */
namespace Taltelor.Application.Shared.Dashboard
{
    /// <summary>
    /// Seven int counters, one per named company status, plus a list of per-category counts that is
    /// null until set.
    /// </summary>
    public class AdminDashboardDto
    {
        public int ApprovedCompanies { get; set; }

        public int AwaitingCompanies { get; set; }

        public int CertifiedCompanies { get; set; }

        public int ConfirmedCompanies { get; set; }

        public int InProgressCompanies { get; set; }

        public int PendingCompanies { get; set; }

        public int RejectedCompanies { get; set; }

        public List<ServiceCategoryCount> ServicesCategories { get; set; }
    }

    /// <summary>
    /// Every member is a double, so values may be fractional. Each area appears twice, plain and
    /// with a Component prefix, for example Teams and ComponentTeams.
    /// </summary>
    public class CustomerDashboardDto
    {
        public double Attachments { get; set; }

        public double ComponentAttachments { get; set; }

        public double ComponentGeneralInformation { get; set; }

        public double ComponentJobHistories { get; set; }

        public double ComponentShareHolders { get; set; }

        public double ComponentTeams { get; set; }

        public double GeneralInformation { get; set; }

        public double JobHistories { get; set; }

        public double ShareHolders { get; set; }

        public double Teams { get; set; }
    }

    /// <summary>
    /// One entry of the per-category list: the category name as ServiceCatgory and its count as an
    /// int.
    /// </summary>
    public class ServiceCategoryCount
    {
        public string ServiceCatgory { get; set; }

        public int ServiceCount { get; set; }
    }
}
