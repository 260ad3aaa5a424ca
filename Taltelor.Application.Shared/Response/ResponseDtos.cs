/*
 * Data shared by the portal and its API: Response.
 */
namespace Taltelor.Application.Shared.Response
{
    public class ResponseHelper
    {
    }
}
