/*
 * Requests and replies of the UpdateCountry call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry
{
    /// <summary>
    /// Has the same fields as CreateCountryCommand plus the Id of the country to change.
    /// CountryForEdit has the same members, so an edit form can copy one into the other field by
    /// field.
    /// </summary>
    public class UpdateCountryCommand
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string TwoLetterIsoCode { get; set; }

        public string ThreeLetterIsoCode { get; set; }

        public int NumaricIsoCode { get; set; }

        public int DisplayOrder { get; set; }

        public bool Active { get; set; }
    }
}
