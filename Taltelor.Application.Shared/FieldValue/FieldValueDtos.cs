/*
 * Data shared by the portal and its API: FieldValue.
 */
namespace Taltelor.Application.Shared.FieldValue
{
    /// <summary>
    /// Links to its field set by FieldSetId and to an optional parent by the nullable ParentId. The
    /// read shape FieldValueDto shows FieldSetName instead of the id.
    /// </summary>
    public class CreateOrEditFieldValueDto
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public int FieldSetId { get; set; }

        public string Name { get; set; }

        public int? ParentId { get; set; }
    }

    public class FieldValueDto
    {
        public string Description { get; set; }

        public string FieldSetName { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
