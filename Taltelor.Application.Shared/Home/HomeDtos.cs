/*
 * Data shared by the portal and its API: Home.
 */
namespace Taltelor.Application.Shared.Home
{
    /// <summary>
    /// Declares no members, so each entry of HomeInsightDto.CompaniesList carries no data of its
    /// own.
    /// </summary>
    public class ApplicationDto
    {
    }

    /// <summary>
    /// Five strings, all null until set.
    /// </summary>
    public class ContactUs
    {
        public string CompanyEmail { get; set; }

        public string Message { get; set; }

        public string OrganizationName { get; set; }

        public string PhoneNumber { get; set; }

        public string Website { get; set; }
    }

    public class HomeInsightDto
    {
        public List<ApplicationDto> CompaniesList { get; set; }
    }
}
