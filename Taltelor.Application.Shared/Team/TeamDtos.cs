/*
 * Data shared by the portal and its API: Team.
 */
namespace Taltelor.Application.Shared.Team
{
    public class AddTeamPreRequisiteResponse
    {
    }

    public class CreateOrEditTeamDto
    {
    }

    public class TeamDto
    {
    }
}
