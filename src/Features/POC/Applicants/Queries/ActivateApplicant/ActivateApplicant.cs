/*
 * Requests and replies of the ActivateApplicant call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ActivateApplicant
{
    public class GetActivateApplicant
    {
    }
}
