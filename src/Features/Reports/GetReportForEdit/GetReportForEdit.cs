/*
 * Requests and replies of the GetReportForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Reports.GetReportForEdit
{
    /// <summary>
    /// ReportForEdit describes one report: its title, the file's name, address and content type, a
    /// query string, and its ReportStatus. GetReportForEditQuery has no members.
    /// </summary>
    public class GetReportForEditQuery
    {
    }

    public class ReportForEdit
    {
        public string Title { get; set; }

        public string FileName { get; set; }

        public string FileUri { get; set; }

        public string ContentType { get; set; }

        public string QueryString { get; set; }

        public Enums.ReportStatus Status { get; set; }
    }
}
