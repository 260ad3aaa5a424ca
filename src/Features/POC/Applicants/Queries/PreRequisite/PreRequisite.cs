/*
 * Requests and replies of the PreRequisite call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.PreRequisite
{
    public class GetApplicantPreRequisitesQuery
    {
    }
}
