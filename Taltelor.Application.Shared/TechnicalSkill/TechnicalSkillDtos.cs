/*
 * Data shared by the portal and its API: TechnicalSkill.
 */
namespace Taltelor.Application.Shared.TechnicalSkill
{
    public class CreateOrEditTechnicalSkillDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Starts as true, so a new skill is active unless the sender sets false.
        /// TechnicalSkillDto.IsActive has no initializer and starts false.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    public class TechnicalSkillDto
    {
        public string Description { get; set; }

        public int Id { get; set; }

        public bool IsActive { get; set; }

        public string Name { get; set; }
    }
}
