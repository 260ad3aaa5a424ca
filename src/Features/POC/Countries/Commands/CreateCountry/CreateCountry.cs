/*
 * Requests and replies of the CreateCountry call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry
{
    /// <summary>
    /// Carries a new country's name, its two-letter, three-letter and numeric ISO codes, its place
    /// in lists and whether it is active. The reply holds only a success message.
    /// </summary>
    public class CreateCountryCommand
    {
        public string Name { get; set; }

        public string TwoLetterIsoCode { get; set; }

        public string ThreeLetterIsoCode { get; set; }

        public int NumaricIsoCode { get; set; }

        public int DisplayOrder { get; set; }

        public bool Active { get; set; }
    }

    public class CreateCountryResponse
    {
        public string SuccessMessage { get; set; }
    }
}
