/*
 * Requests and replies of the CreateCountry call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry
{
    public class CreateCountryCommand
    {
    }

    public class CreateCountryResponse
    {
    }
}
