/*
 * Data shared by the portal and its API: Designation.
 */
namespace Taltelor.Application.Shared.Designation
{
    public class CreateOrEditDesignationDto
    {
    }

    public class DesignationDto
    {
    }
}
