/*
 * Data shared by the portal and its API: Countries.
 */
namespace Taltelor.Application.Shared.Countries
{
    public class CountryDto
    {
    }
}
