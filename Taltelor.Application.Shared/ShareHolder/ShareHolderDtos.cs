/*
 * Data shared by the portal and its API: ShareHolder.
 */
using Taltelor.Application.Shared.Countries;

namespace Taltelor.Application.Shared.ShareHolder
{
    /// <summary>
    /// Write shape that holds the country both as a nested CountryDto and as CountryId. IsNigeria
    /// sits next to separate NIN, PassportNumber and ResidenceNumber strings, and nothing here
    /// checks which of them is filled.
    /// </summary>
    public class CreateOrEditShareHolderDto
    {
        public CountryDto CountryDto { get; set; }

        public int CountryId { get; set; }

        public string FullName { get; set; }

        public int Id { get; set; }

        public int Index { get; set; }

        public bool IsNigeria { get; set; }

        public string NIN { get; set; }

        public string PassportNumber { get; set; }

        public string PhoneNumber { get; set; }

        public string ResidenceNumber { get; set; }

        /// <summary>
        /// A non-nullable decimal, so it reads 0 when not given; this type enforces no range.
        /// </summary>
        public decimal SharePercentage { get; set; }

        public string StreetAddress { get; set; }
    }

    public class ShareHolderDto
    {
        public int CompanyId { get; set; }

        public CountryDto CountryDto { get; set; }

        public string FullName { get; set; }

        public decimal SharePercentage { get; set; }

        public string StreetAddress { get; set; }
    }
}
