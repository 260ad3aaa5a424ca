/*
 * Requests and replies of the GetCountries call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries
{
    public class CountriesResponse
    {
    }

    public class CountryItem
    {
    }

    public class GetCountriesQuery
    {
    }
}
