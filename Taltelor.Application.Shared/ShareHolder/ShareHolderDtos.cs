/*
 * Data shared by the portal and its API: ShareHolder.
 */
namespace Taltelor.Application.Shared.ShareHolder
{
    public class CreateOrEditShareHolderDto
    {
    }

    public class ShareHolderDto
    {
    }
}
