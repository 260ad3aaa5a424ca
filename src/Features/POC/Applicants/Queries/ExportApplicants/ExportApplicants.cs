/*
 * Requests and replies of the ExportApplicants call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ExportApplicants
{
    public class ExportApplicantsQuery
    {
    }

    public class ExportApplicantsResponse
    {
    }
}
