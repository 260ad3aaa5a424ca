/*
 * Data shared by the portal and its API: Common.
 */
namespace Taltelor.Application.Shared.Common
{
    public class ComboboxItemDto
    {
    }

    public class DropDownDTO
    {
    }

    public class GetAllRecordInput
    {
    }

    public class OtpDto
    {
    }
}
