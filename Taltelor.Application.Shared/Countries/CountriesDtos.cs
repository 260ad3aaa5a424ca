/*
 * Data shared by the portal and its API: Countries.
 */
namespace Taltelor.Application.Shared.Countries
{
    public class CountryDto
    {
        public string CountryFlag { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public int NumaricIsoCode { get; set; }

        public string ThreeLetterIsoCode { get; set; }
    }
}
