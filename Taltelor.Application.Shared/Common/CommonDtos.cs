/*
 * Data shared by the portal and its API: Common.
 */
namespace Taltelor.Application.Shared.Common
{
    public class ComboboxItemDto
    {
        public string DisplayText { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Offers both an int Id and a string Value for each item. ParentId and NullableIntValue are
    /// nullable and stay null when not set, unlike Id, which defaults to 0.
    /// </summary>
    public class DropDownDTO
    {
        public int Id { get; set; }

        public int? NullableIntValue { get; set; }

        public int? ParentId { get; set; }

        public string Text { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// All int fields, including PageNumber and RowsPerPage, default to 0. StartDate and EndDate
    /// are nullable, and ForAdminDashboard is an int rather than a bool.
    /// </summary>
    public class GetAllRecordInput
    {
        public string AppStatus { get; set; }

        public int CompanyId { get; set; }

        public int CompanyStatus { get; set; }

        public DateTime? EndDate { get; set; }

        public int FieldSetId { get; set; }

        public int ForAdminDashboard { get; set; }

        public int PageNumber { get; set; }

        public int RowsPerPage { get; set; }

        public string SearchText { get; set; }

        public string SortBy { get; set; }

        public DateTime? StartDate { get; set; }

        public string State { get; set; }
    }

    public class OtpDto
    {
    }
}
