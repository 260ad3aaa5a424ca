/*
 * Data shared by the portal and its API: Remark.
 */
namespace Taltelor.Application.Shared.Remark
{
    public class CreateorEditRemarkDto
    {
    }

    public class RemarkDto
    {
    }
}
