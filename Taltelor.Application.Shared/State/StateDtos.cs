/*
 * Data shared by the portal and its API: State.
 */
namespace Taltelor.Application.Shared.State
{
    public class CreateOrEditStateDto
    {
    }

    public class StateDto
    {
    }
}
