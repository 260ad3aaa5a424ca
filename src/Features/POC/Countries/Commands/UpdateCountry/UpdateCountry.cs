/*
 * Requests and replies of the UpdateCountry call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry
{
    public class UpdateCountryCommand
    {
    }
}
