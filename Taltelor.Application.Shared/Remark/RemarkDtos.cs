/*
 * Data shared by the portal and its API: Remark.
 */
namespace Taltelor.Application.Shared.Remark
{
    public class CreateorEditRemarkDto
    {
        public int Id { get; set; }

        public int CompanyId { get; set; }

        public string Message { get; set; }
    }

    public class RemarkDto
    {
        public DateTime? LastUpdated { get; set; }

        public string Message { get; set; }
    }
}
