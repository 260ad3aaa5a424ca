/*
 * Requests and replies of the GetCountryForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit
{
    public class CountryForEdit
    {
    }

    public class GetCountryForEditQuery
    {
    }
}
