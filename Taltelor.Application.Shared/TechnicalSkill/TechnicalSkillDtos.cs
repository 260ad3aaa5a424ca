/*
 * Data shared by the portal and its API: TechnicalSkill.
 */
namespace Taltelor.Application.Shared.TechnicalSkill
{
    public class CreateOrEditTechnicalSkillDto
    {
    }

    public class TechnicalSkillDto
    {
    }
}
