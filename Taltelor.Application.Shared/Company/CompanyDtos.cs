/*
 * Data shared by the portal and its API: Company.
 */
using Taltelor.Application.Shared.Countries;

namespace Taltelor.Application.Shared.Company
{
    public class CompanyDto
    {
        public int ActiveStatus { get; set; }

        public string AnnualRevenue { get; set; }

        public string AvatarUri { get; set; }

        public string BusinessType { get; set; }

        public string CEOEmail { get; set; }

        public string CEOMobileNo { get; set; }

        public string CEOName { get; set; }

        public string CompanyName { get; set; }

        public string ContactMobileNo { get; set; }

        public string ContactNationality { get; set; }

        public string ContactPerson { get; set; }

        public CountryDto CountryDto { get; set; }

        public string Email { get; set; }

        public int FormStatus { get; set; }

        public int Id { get; set; }

        public string NewCompanyLetter { get; set; }

        public string OfficeGeoLocation { get; set; }

        public string Other { get; set; }

        public string OtherService { get; set; }

        public string PrimaryContactMobileNo { get; set; }

        public string PrimaryContactPerson { get; set; }

        public string RCNo { get; set; }

        public string ServiceCatgory { get; set; }

        public string State { get; set; }

        public string TelephoneNo { get; set; }

        public string UId { get; set; }

        public string WebsiteAddress { get; set; }
    }

    public class CompanyViewDto
    {
    }

    public class CPNResponse
    {
    }

    public class CreateCompanyDto
    {
    }

    public class CreateCompanyResponse
    {
    }

    public class CreatePreRequisiteResponse
    {
    }
}
