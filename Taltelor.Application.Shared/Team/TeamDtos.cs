/*
 * Data shared by the portal and its API: Team.
 */
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.Designation;
using Taltelor.Application.Shared.TechnicalSkill;

namespace Taltelor.Application.Shared.Team
{
    /// <summary>
    /// Both lists start empty through new(), so they can be iterated before they are filled.
    /// </summary>
    public class AddTeamPreRequisiteResponse
    {
        public List<DesignationDto> Designations { get; set; } = new();

        public List<TechnicalSkillDto> TechnicalSkills { get; set; } = new();
    }

    /// <summary>
    /// Write shape in which Designation and TechnicalSkills are single strings, not lists of
    /// DesignationDto or TechnicalSkillDto, and each has an Other field beside it. Id, Index and
    /// Experience appear here but not on TeamDto.
    /// </summary>
    public class CreateOrEditTeamDto
    {
        public CountryDto CountryDto { get; set; }

        public int CountryId { get; set; }

        public string Designation { get; set; }

        public string Experience { get; set; }

        public string FullName { get; set; }

        public int Id { get; set; }

        public int Index { get; set; }

        public string OtherDesignation { get; set; }

        public string OtherTechnicalSkills { get; set; }

        public string PhoneNo { get; set; }

        public string StreetAddress { get; set; }

        public string TechnicalSkills { get; set; }
    }

    /// <summary>
    /// Read shape tied to its company by CompanyId, with the country nested as a CountryDto instead
    /// of an id.
    /// </summary>
    public class TeamDto
    {
        public int CompanyId { get; set; }

        public CountryDto CountryDto { get; set; }

        public string Designation { get; set; }

        public string FullName { get; set; }

        public string OtherDesignation { get; set; }

        public string OtherTechnicalSkills { get; set; }

        public string PhoneNo { get; set; }

        public string StreetAddress { get; set; }

        public string TechnicalSkills { get; set; }
    }
}
