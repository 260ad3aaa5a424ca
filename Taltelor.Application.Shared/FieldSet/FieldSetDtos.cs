/*
 * Data shared by the portal and its API: FieldSet.
 */
namespace Taltelor.Application.Shared.FieldSet
{
    public class FieldSetDto
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
