/*
 * Requests and replies of the GetApplicantsReferences call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicantsReferences
{
    public class GetApplicantReferencesQuery
    {
    }
}
