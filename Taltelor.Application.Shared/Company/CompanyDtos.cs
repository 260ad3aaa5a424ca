/*
 * Data shared by the portal and its API: Company.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.State;
using Taltelor.Application.Shared.Team;

namespace Taltelor.Application.Shared.Company
{
    /// <summary>
    /// Read shape of a company. Most fields are strings, while ActiveStatus, FormStatus and Id are
    /// ints that default to 0, and the country is nested as a CountryDto instead of an id.
    /// </summary>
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

    /// <summary>
    /// Gathers one company with its certificate, its remarks count, and lists of its job histories,
    /// shareholders and teams. The three lists are null unless filled.
    /// </summary>
    public class CompanyViewDto
    {
        public CertificateDto CertificateDto { get; set; }

        public CompanyDto CompanyDto { get; set; }

        public List<JobHistoryDto> JobHistories { get; set; }

        public int RemarksCount { get; set; }

        public List<ShareHolderDto> ShareHolders { get; set; }

        public List<TeamDto> Teams { get; set; }
    }

    /// <summary>
    /// Its only member is an int Status, which defaults to 0 when left unset.
    /// </summary>
    public class CPNResponse
    {
        public int Status { get; set; }
    }

    /// <summary>
    /// Input shape for creating a company. It has no Id, UId or ActiveStatus, adds CacCertificate,
    /// and makes FormStatus nullable where CompanyDto makes it a plain int.
    /// </summary>
    public class CreateCompanyDto
    {
        public string AnnualRevenue { get; set; }

        public string AvatarUri { get; set; }

        public string BusinessType { get; set; }

        public string CacCertificate { get; set; }

        public string CEOEmail { get; set; }

        public string CEOMobileNo { get; set; }

        public string CEOName { get; set; }

        public string CompanyName { get; set; }

        public string ContactMobileNo { get; set; }

        public string ContactPerson { get; set; }

        /// <summary>
        /// The country can come as a nested CountryDto, as the nullable CountryId, or as both;
        /// nothing here ties the two together.
        /// </summary>
        public CountryDto CountryDto { get; set; }

        public int? CountryId { get; set; }

        public string Email { get; set; }

        public int? FormStatus { get; set; }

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

        public string WebsiteAddress { get; set; }
    }

    public class CreateCompanyResponse
    {
        public string SuccessMessage { get; set; }
    }

    /// <summary>
    /// Every list starts as an empty list through new(), so it can be iterated without a null
    /// check. Email has no initializer and stays null until set.
    /// </summary>
    public class CreatePreRequisiteResponse
    {
        /// <summary>
        /// AnnualRevenue here is a list of options, whereas CompanyDto and CreateCompanyDto hold
        /// AnnualRevenue as a single string.
        /// </summary>
        public List<DropDownDTO> AnnualRevenue { get; set; } = new();

        public List<DropDownDTO> BusinessCategory { get; set; } = new();

        public List<DropDownDTO> BusinessType { get; set; } = new();

        public List<DropDownDTO> DocumentsType { get; set; } = new();

        public string Email { get; set; }

        public List<StateDto> States { get; set; } = new();
    }
}
