/*
 * Data shared by the portal and its API: State.
 */
using Taltelor.Application.Shared.Countries;

namespace Taltelor.Application.Shared.State
{
    /// <summary>
    /// Refers to its country twice: by CountryId and as the nested StateCountry. StateDto flattens
    /// the country to the CountryName string.
    /// </summary>
    public class CreateOrEditStateDto
    {
        public int Id { get; set; }

        public int CountryId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool IsActive { get; set; }

        public string Name { get; set; }

        public CountryDto StateCountry { get; set; }
    }

    public class StateDto
    {
        public string CountryName { get; set; }

        public string Description { get; set; }

        public int Id { get; set; }

        public bool IsActive { get; set; }

        public string Name { get; set; }
    }
}
