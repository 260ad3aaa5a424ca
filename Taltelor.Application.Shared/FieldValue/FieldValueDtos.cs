/*
 * Data shared by the portal and its API: FieldValue.
 */
namespace Taltelor.Application.Shared.FieldValue
{
    public class CreateOrEditFieldValueDto
    {
    }

    public class FieldValueDto
    {
    }
}
