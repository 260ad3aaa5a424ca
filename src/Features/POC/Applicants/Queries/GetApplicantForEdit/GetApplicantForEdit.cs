/*
 * Requests and replies of the GetApplicantForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicantForEdit
{
    public class GetApplicantForEditQuery
    {
    }
}
