/*
 * Data shared by the portal and its API: Designation.
 */
namespace Taltelor.Application.Shared.Designation
{
    /// <summary>
    /// Write shape that adds Alias, which DesignationDto does not carry, so an alias sent here is
    /// not returned by that read shape.
    /// </summary>
    public class CreateOrEditDesignationDto
    {
        public int Id { get; set; }

        public string Alias { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }
    }

    public class DesignationDto
    {
        public string Description { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
