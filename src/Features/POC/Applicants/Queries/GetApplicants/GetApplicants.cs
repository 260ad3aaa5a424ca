/*
 * Requests and replies of the GetApplicants call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicants
{
    public class GetApplicantsQuery
    {
    }
}
