/*
 * Data shared by the portal and its API: JobHistory.
 */
using Taltelor.Application.Shared.Common;

namespace Taltelor.Application.Shared.JobHistory
{
    /// <summary>
    /// JobYear starts as an empty list, so it can be iterated before anything is added.
    /// </summary>
    public class AddJobPreRequisiteResponse
    {
        public List<DropDownDTO> JobYear { get; set; } = new();
    }

    /// <summary>
    /// Write shape that has Id, Index and IsActive beyond JobHistoryDto. JobAmount and JobYear are
    /// nullable, so either may be left out.
    /// </summary>
    public class CreateOrEditJobHistoryDto
    {
        public string AttachmentId { get; set; }

        public int Id { get; set; }

        public int Index { get; set; }

        public bool IsActive { get; set; }

        public decimal? JobAmount { get; set; }

        public string JobTitle { get; set; }

        /// <summary>
        /// Holds the chosen year as an int, while the prerequisite list offers years as DropDownDTO
        /// items.
        /// </summary>
        public int? JobYear { get; set; }

        public string OrganizationName { get; set; }

        public string OrgDescription { get; set; }

        public string Status { get; set; }
    }

    public class JobHistoryDto
    {
        public string AttachmentId { get; set; }

        public decimal? JobAmount { get; set; }

        public string JobTitle { get; set; }

        public int? JobYear { get; set; }

        public string OrganizationName { get; set; }

        public string OrgDescription { get; set; }

        public string Status { get; set; }
    }
}
