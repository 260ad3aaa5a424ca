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
        public string FileName { get; set; }

        public string FileUrl { get; set; }
    }
}
